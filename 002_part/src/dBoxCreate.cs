/*
 * Builds configured dialog boxes and hands them to dBoxManager. Every builder starts from
 * setDefaultValues, sets the host, a localized headline looked up by id, an optional image, the
 * image width and a button mode, and then passes the data with funcName to dBoxManager.create,
 * returning the GameObject it produces. funcName is the name of the result method, such as
 * rateBoxResult, that the host receives. The builders differ only in button mode, text category,
 * image source, the internet flag and the shop layout flags.
 */
using UnityEngine;

public class dBoxCreate : Singleton<dBoxCreate> {
	
	private static int langID;
	private bool initiated;
	public dBoxData test;
	
	/// <summary>
	/// Fills the shared defaults: empty texts, centered pivots, fixed positions, this object as
	/// parent and the "stdBox" type. Callers then overwrite only what differs.
	/// </summary>
	private dBoxData setDefaultValues(dBoxData data){
		
		data.headline="";
		data.text="";
		
		data.winSize=new Vector3(1f, 1f, 1f);
		
		data.headlinePos=new Vector3(0.5f, 0.685f, 3f);
		data.headlineScale=new Vector3(1f, 1f, 1f);
		data.headlineAlign=(int)UIWidget.Pivot.Center;		
		
		data.textPos=new Vector3(0.5f, 0.685f, 2f);
		data.textScale=new Vector3(1f, 1f, 1f);
		data.textAlign=(int)UIWidget.Pivot.Center;
		
		data.imgPos=new Vector3(0.5f, 0.4f, -50f);
		data.imgAlign=(int)UIWidget.Pivot.Center;		
		
		data.parent=gameObject;
		data.popUp=true;
		data.boxType="stdBox";
		return data;
	}

	public GameObject askBox(string funcName, GameObject host, string imagePath, string headlineId, float imageSize){
	    dBoxData data = new dBoxData();
		data=setDefaultValues(data);
		
		data.host=host;
		langID=langManager.getLangID();
		// Headlines for these builders come from the "dbox" text category.
		data.headline = langManager.instance.getText("dbox", headlineId);
		
		// An empty path skips loading; a path that Resources cannot resolve leaves the image null
		// through the as cast.
		if(imagePath!=""){
			data.image= Resources.Load (imagePath, typeof(Texture2D)) as Texture2D;
		}
		
		// Only the x component carries the requested size; y is always 0.
		data.imgScale=new Vector3(imageSize, 0, 1);
		data.btnMode=CustomDataType.dBoxButtonType.AcceptCancel;
		
		return dBoxManager.create(data, funcName);
	}
	
	/// <summary>
	/// Same as askBox except btnMode 3, which DialogBoxRateManager relies on to get three result codes.
	/// </summary>
	public GameObject rateBox(string funcName, GameObject host, string imagePath, string headlineId, float imageSize){
	    dBoxData data = new dBoxData();
		data=setDefaultValues(data);
		
		data.host=host;
		langID=langManager.getLangID();
		data.headline = langManager.instance.getText("dbox", headlineId);
		
		if(imagePath!=""){
			data.image= Resources.Load (imagePath, typeof(Texture2D)) as Texture2D;
		}
		
		data.imgScale=new Vector3(imageSize, 0, 1);
		data.btnMode=CustomDataType.dBoxButtonType.Rate;
		
		return dBoxManager.create(data, funcName);
	}	
	
	
	
	
	public GameObject askBox_inetRequired(string funcName, GameObject host, string imagePath, string headlineId, float imageSize){
	    dBoxData data = new dBoxData();
		
		data=setDefaultValues(data);
		
		data.host=host;
		langID=langManager.getLangID();
		data.headline = langManager.instance.getText("dbox", headlineId);
		// The only builder that marks the box as needing an internet connection; AwardManager uses
		// it for all its offers.
		data.internetRequired=true;
		
		if(imagePath!=""){
			data.image= Resources.Load (imagePath, typeof(Texture2D)) as Texture2D;
		}
		
		data.imgScale=new Vector3(imageSize, 0, 1);
		data.btnMode=CustomDataType.dBoxButtonType.AcceptCancel;
		
		return dBoxManager.create(data, funcName);
	}	
	
	
	public GameObject hintBox(string funcName, GameObject host, string imagePath, string headlineId, float imageSize){
		dBoxData data = new dBoxData();
		data=setDefaultValues(data);
		
		data.host=host;
		langID=langManager.getLangID();
		data.headline = langManager.instance.getText("dbox", headlineId);
		
		if(imagePath!=""){
			data.image= Resources.Load (imagePath, typeof(Texture2D)) as Texture2D;
		}
		
		data.imgScale=new Vector3(imageSize, 0, 1);
		data.btnMode=CustomDataType.dBoxButtonType.Next;
		
		return dBoxManager.create(data, funcName);
	}	
	
	
	/// <summary>
	/// Overload that takes a ready texture and a text category instead of a resource path.
	/// </summary>
	public GameObject hintBox(string funcName, GameObject host, Texture2D tex2D, string textCat, string headlineId, float imageSize){
		dBoxData data = new dBoxData();
		data=setDefaultValues(data);
		
		data.host=host;
		langID=langManager.getLangID();
		data.headline = langManager.instance.getText(textCat, headlineId);
		data.image=tex2D;
		data.imgScale=new Vector3(imageSize, 0, 1);
		data.btnMode=CustomDataType.dBoxButtonType.Next;
		
		return dBoxManager.create(data, funcName);
	}	
	
	public GameObject shopBox(string funcName, GameObject host, Texture2D tex2D, string textCat, string headlineId, float imageSize){
		dBoxData data = new dBoxData();
		data=setDefaultValues(data);
		
		data.host=host;
		langID=langManager.getLangID();
		data.headline = langManager.instance.getText(textCat, headlineId);
		data.image=tex2D;
		
		// Switches to the shop layout and tells the box to skip the default position and
		// alignment.
		data.boxType="shopBox";
		data.ignorePosition=true;
		data.ignoreAlignment=true;
		
		
		data.imgScale=new Vector3(imageSize, 0, 1);
		data.btnMode=CustomDataType.dBoxButtonType.Next;
		
		return dBoxManager.create(data, funcName);
	}	
	
	
	
	
	public GameObject hintBox(string funcName, GameObject host, Texture2D tex2D, string headlineId, float imageSize){
		dBoxData data = new dBoxData();
		data=setDefaultValues(data);
		
		data.host=host;
		langID=langManager.getLangID();
		data.headline = langManager.instance.getText("dbox", headlineId);
		data.image=tex2D;
		data.imgScale=new Vector3(imageSize, 0, 1);
		data.btnMode=CustomDataType.dBoxButtonType.Next;

		return dBoxManager.create(data, funcName);
	}	
	
	
	private void destroyWindow(forwardFuncDef param){
		Destroy(param.paramGameObj[0]);
	}
}
