/*
 * Drives a country picker: it shows each country's salary, greys out countries with zero salary
 * and preselects the one with the lowest non-zero salary. Selecting a country moves the cursor and
 * frame to it and fills in its name and introduction from JSonLoader's table, and Click_Enter
 * sends the chosen id. Country ids are 1-based while salary entries and list children are 0-based,
 * so child i belongs to country i + 1.
 */
using UnityEngine;
using UnityEngine.UI;


public class Z_SelectCountry : MonoBehaviour
{
    /// <summary>
    /// Set only by fn_Init, because Start is empty, so fn_Init must be called before other scripts
    /// use self.
    /// </summary>
    public static Z_SelectCountry self;

    [HideInInspector]
    public int SelectCountry;

    [HideInInspector]
    public int Country;

    public Text Text_Name;
    public Text Text_Introduce;
    public RectTransform SelectCountryParent;
    public RectTransform CountryListParent;
    public RectTransform Cursor;
    public RectTransform Frame;
    public Button EnterButton;

    private void Start()
    {
    }

    public void fn_Init()
    {
        self = this;
    }

    public void fn_OpenSelectedCountry()
    {
        gameObject.SetActive(true);
        int[] salary = UI.inst.AVATAR.StatesSalary;

        // Trace: salaries [0, 50, 30, 0, 40] close entries 0 and 3 and take 50 as the first
        // non-zero minimum (id 2), then 30 (id 3). 40 does not beat 30, so country 3 is
        // preselected. If every salary is zero, id 1 stays selected even though its button was
        // greyed.
        int salaryMin = salary[0];
        int countryId = 1;


        for (int i = 0; i < salary.Length; i++)
        {
            fn_SetSalary(i, salary[i]);

            if (salary[i] == 0)
            {
                fn_CloseCountry(i);
            }
            else
            {
                if (salaryMin == 0 && salary[i] > 0)
                {
                    salaryMin = salary[i];
                    countryId = i + 1;
                }

                if (salary[i] < salaryMin)
                {
                    salaryMin = salary[i];
                    countryId = i + 1;
                }
            }
        }

        Click_SelectCountry(countryId);
    }

    //国家变灰显示不可选择状态
    private void fn_CloseCountry(int CountryID)
    {
        Image CountryImage = SelectCountryParent.GetChild(CountryID).GetComponent<Image>();
        CountryImage.color = Color.gray;
        CountryImage.GetComponent<Button>().enabled = false;
    }

    //设置工资
    private void fn_SetSalary(int ChildID, int salary)
    {
        Text SalaryNum = CountryListParent.GetChild(ChildID).FindChild("Text_Num").GetComponent<Text>();
        SalaryNum.text = salary.ToString();
    }

    //设置光标位置
    private void fn_CursorPos(int CountryID)
    {
        // The cursor is moved onto the country's list row, then shifted 110 units left in anchored
        // space.
        RectTransform SelectCountry = CountryListParent.GetChild(CountryID - 1).GetComponent<RectTransform>();
        Cursor.position = SelectCountry.position;
        //修改光标位置
        Cursor.anchoredPosition += new Vector2(-110, 0);
    }

    private void fn_FramePos(int CountryID)
    {
        Frame.position = SelectCountryParent.GetChild(CountryID - 1).position;
    }

    //设置介绍国家信息
    private void fn_CountryIntroduce(int CountryID)
    {
        Text_Name.text = JSonLoader.self.GetTableInfo(JSonLoader.self.CountryIntroduce, CountryID, "countryName").ToString();
        Text_Introduce.text = JSonLoader.self.GetTableInfo(JSonLoader.self.CountryIntroduce, CountryID, "countryIntroduce").ToString();
    }

    public void Click_SelectCountry(int CountryID)
    {
        Debug.Log("点击可选国家：" + CountryID);
        SelectCountry = CountryID;
        fn_CursorPos(CountryID);
        fn_FramePos(CountryID);
        fn_CountryIntroduce(CountryID);
    }

    public void Click_Enter()
    {
        // Sends SelectCountry, which holds the preselected id until another country is clicked.
        UI.inst.AVATAR.reqChooseState(SelectCountry);

        //修改为已经新建玩家--在load界面--
        UI.inst.AVATAR.reqSetTutorialID(1);
    }

    public void fn_CloseSelectCountry(int CountryID)
    {
        Country = CountryID;
        gameObject.SetActive(false);
        Debug.Log("关闭选择国家");
        UI_ShowMode.self.fn_OpenFrame_AskOk(CountryID);
    }

    public string fn_GetStateKeyName(int country)
    {
        string strKey = string.Empty;

        // Ids 1 to 7 map to localization keys; any other value leaves the key empty.
        switch (country)
        {
            case 1:
                strKey = "IDS_STATES_1Qi";
                break;
            case 2:
                strKey = "IDS_STATES_2Chu";
                break;
            case 3:
                strKey = "IDS_STATES_3Yan";
                break;
            case 4:
                strKey = "IDS_STATES_4Han";
                break;
            case 5:
                strKey = "IDS_STATES_5Zhao";
                break;
            case 6:
                strKey = "IDS_STATES_6Wei";
                break;
            case 7:
                strKey = "IDS_STATES_7Qin";
                break;
        }
        return Localization.Get(strKey);
    }
}
