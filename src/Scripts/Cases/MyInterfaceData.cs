/*
 * Lazily created singleton holding a hotel name and a list of case entries (title, subtitle,
 * cover, scene name). Callers fill it with AddCaseData and read it back as a typed array.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class MyInterfaceData
{
	public MyInterfaceData()
	{

	}

    static MyInterfaceData myInterface = null;

    void Start () {
		
	}

	public static MyInterfaceData getInstance(){
		if (myInterface == null) {
			myInterface = new MyInterfaceData ();
		}
		return myInterface;
	}

	public string hotelname = "";
	ArrayList caseDataList = new ArrayList();
	public void ClearCaseData()
	{
		caseDataList = new ArrayList ();
		hotelname = "";
	}
    public void AddCaseData(String title, String subtitle, String cover, String scenename)
    {
		MICaseData md = new MICaseData ();
		md.title = title;
		md.subtitle = subtitle;
		md.cover = cover;
		md.scenename = scenename;
		caseDataList.Add (md);
    }
	public MICaseData[] GetCaseData(){
		// Returns a new array in insertion order; an empty list gives an empty array.
		return (MICaseData[])caseDataList.ToArray(typeof(MICaseData));
	}

    void Update () {
	
	}
}

public class MICaseData{
	public string title;
	public string subtitle;
	public string cover;
	public string scenename;
}
