/*
 * Builds a character tree from the word list in the text resource "Datas/FilterLib" and uses it to
 * find words from that list inside a string and replace them with asterisks. Start calls fn_Init,
 * which creates a fresh root and feeds each trimmed, non-blank line of the resource to addWord.
 * fn_FilterStr is the entry point for callers: it runs isContain first, and only calls filter when
 * a word is found. isContain and filter walk the tree the same way, one character at a time from
 * each start position.
 */
using UnityEngine; 
using System.Collections.Generic; 
using System.IO;

/// <summary>
/// A tree node. children maps a one-character string to a two-item List&lt;object&gt;: item 0 is
/// the child cNode and item 1 is a bool that is true when a listed word ends at that character.
/// children stays null until a word passes through the node.
/// </summary>
public class cNode
{
    public Dictionary<string, object> children;   
} 

public class DFACheck : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the instance through DFACheck.self.
    /// </summary>
    public static DFACheck self;
    /// <summary>
    /// Replaced by a new empty node on every fn_Init, so the tree is rebuilt rather than added to.
    /// It is null until fn_Init has run, and isContain and filter need it set.
    /// </summary>
    public cNode root;

    private string filePath = "FilterLib";
    // Use this for initialization 
    void Awake()
    {
        self = this;
    }
    void Start()
    {
        fn_Init();
    }
    public void fn_Init()
    {
        root = new cNode();
		TextAsset txt = null;
		txt = (TextAsset)Resources.Load("Datas/" + this.filePath, typeof(TextAsset));
		// When the resource is missing, root stays an empty node with null children, so isContain
		// returns false and filter changes nothing.
		if (txt == null)
		{
			return;
		}

		MemoryStream buff = new MemoryStream(txt.bytes);
		this.LoadFromStream(buff);
    }

    /**
     * 脏话过滤
     */
    public string fn_FilterStr(string orgStr, bool showTip = true)
    {	
		// Strings are filtered only when the language is "cn"; for any other language they come
		// back unchanged.
		if (Localization.language != "cn")
		{
			return orgStr;
		}
		string resultStr = orgStr;
        if (isContain(orgStr))
        {
			if (DnyamicInfoManager.self && showTip)
			{
				DnyamicInfoManager.self.fn_AddShowDnyInfo("带有敏感词汇!");
			}
            resultStr = filter(orgStr);
        }
		Debug.Log("resultStr:" + resultStr);
		return resultStr;
    }

	//从流中加载
	public void LoadFromStream(Stream buff)
	{
		//从文本流初始化
		using (StreamReader reader = new StreamReader(buff))
		{
			string wordLine = null;
			while ((wordLine = reader.ReadLine()) != null)
			{
			wordLine = wordLine.Trim();
				if (wordLine == string.Empty)
				{
					continue;
				}
			addWord(wordLine);
			}
		}
	}

    private void addWord(string word)
    {
        cNode nd = root;
        // fcount is the index of the last character; the word-end flag is set only there.
        int fcount = word.Length - 1;
        for (int i = 0; i < word.Length; i++)
        {
            if (nd.children == null)
            {
                nd.children = new Dictionary<string, object>();
                if (i != fcount)
                {
                    List<object> o = new List<object>() { new cNode(), false };
                    nd.children.Add(word.Substring(i, 1), o);
                }
                else
                {
                    List<object> o = new List<object>() { new cNode(), true };
                    nd.children.Add(word.Substring(i, 1), o);
                }
            }
            else if (!nd.children.ContainsKey(word.Substring(i, 1)))
            {
                if (i != fcount)
                {
                    List<object> o = new List<object>() { new cNode(), false };
                    nd.children.Add(word.Substring(i, 1), o);

                }
                else
                {
                    List<object> o = new List<object>() { new cNode(), true };
                    nd.children.Add(word.Substring(i, 1), o);
                }
            }
            else
            {
                // The character already exists because it began a longer word. It becomes a word
                // end too. For example, adding "ab" and then "a" marks the 'a' node as an end.
                if (i == fcount)
                {
                    List<object> o = (List<object>)nd.children[word.Substring(i, 1)];
                    o[1] = true;
                    nd.children[word.Substring(i, 1)] = o;
                }
            }
            // Moves down into the child for this character so the next character is added one
            // level deeper.
            List<object> O = (List<object>)nd.children[word.Substring(i, 1)];
            nd = (cNode)O[0];
        }
    }

    /**
    * 是否包含敏感词汇
    * 
    * @param sMsg 检测文本
    * @return
    */
    public bool isContain(string sMsg)
    {
        // Tries each start position and follows the tree until a character has no child. It
        // returns true at the first end flag it reaches.
        cNode nd = root;
        int total = sMsg.Length;
        for (int i = 0; i < total; i++)
        {
            cNode snd = nd;
            for (int m = i; m < total; m++)
            {

                if (snd.children != null && snd.children.ContainsKey(sMsg.Substring(m, 1)))
                {
                    List<object> o = (List<object>)snd.children[sMsg.Substring(m, 1)];
                    snd = (cNode)o[0];
					if ((bool)o[1])
                    {
                        return true;
                    }

                }
                else
                {
                    break;
                }

            }
        }
        return false;
    }

    /*
     * 过滤敏感词汇
    */
    public string filter(string sMsg)
    {
        // Walks the string the same way as isContain and stops at the first word end from each
        // position. Example with the word "ab" and input "xabc": 'x' has no child and is kept,
        // "ab" becomes "**", and 'c' is kept, giving "x**c".
        List<string> l = new List<string>();
        cNode nd = root;
        int total = sMsg.Length;
        for (int i = 0; i < total;)
        {

            cNode snd = nd;
            bool ie = false;

            for (int m = i; m < total; m++)
            {

                if (snd.children != null && snd.children.ContainsKey(sMsg.Substring(m, 1)))
                {
                    List<object> o = (List<object>)snd.children[sMsg.Substring(m, 1)];
                    snd = (cNode)o[0];
					if ((bool)o[1])
                    {

                        // Adds one asterisk per matched character, m - i + 1 in all, then restarts
                        // the scan after the match.
                        l.Add(new string('*',m - i+1));
                        i = m + 1;
                        ie = true;
                        break;
                    }

                }
                else
                {
                    break;
                }

            }
            if (ie)
            {
                ie = false;
            }
            else
            {
                // No word starts here, so the character is kept as it is and the scan moves on by
                // one.
                l.Add(sMsg.Substring(i, 1));
                i++;
            }
        }

        return string.Join(string.Empty, l.ToArray());
    }
} 
