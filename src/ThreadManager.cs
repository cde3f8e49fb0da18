/*
 * Plain data holders: ThreadEvent carries a key and a parameter list, and NotiData carries an
 * event name and one parameter.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThreadEvent
{
    //唯一的ID
    public string Key;
    //参数可以是任意的类型
    public List<object> evParams = new List<object>();
}

public class NotiData
{
    public string evName;
    public object evParam;
    public NotiData(string name,object param)
    {
        evName = name;
        evParam = param;
    }
}
