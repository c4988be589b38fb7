using UnityEngine;
using System.Reflection;

/// <summary>
/// Copies values between a data object and NGUI widgets through reflection, matching public field
/// or property names to the widgets' GameObject names.
/// </summary>
public class SerializeManager : MonoBehaviour {

	/// <summary> Serializes the source into the targeted widgets:
	/// 	You are allowed to use :(dot) in games objects, to call subobjects in the source.
	/// 	Example: just register "name" ias source with the name of the gameObject as value 
	/// 	and e.g. "name:text" as gameObject name is allowed as well. In this case the value of text from name will be set
	/// 	to the targeted widget.</summary>
	public static void serialize(object[] targets, object source)
	{
		foreach(object target in targets)
		{
			//Get Target
			MonoBehaviour widget = target as MonoBehaviour;
			if(widget != null)
			{
				// A name such as "name:text" reads the field "text" from the source's field
				// "name".
				if(widget.gameObject.name.IndexOf(":") != -1)
				{
					string[] sNames = widget.gameObject.name.Split(':');
					// The GameObject carries the part after the colon while it is serialized and gets
					// its full name back afterwards, so the prefix applies on every call.
					widget.gameObject.name = sNames[1];

					//Get Source
					FieldInfo objInfo = source.GetType().GetField(sNames[0]);
					//serialize
					serializeObject(target, objInfo.GetValue(source));
					widget.gameObject.name = string.Join(":", sNames);
				}
				else
				{
					//serialize
					serializeObject(target, source);
				}
			}
		}
	}

	/// <summary> Serializes the source into the targeted widget. </summary>
	public static void serializeObject(object target, object source)
	{
		FieldInfo info;
		// The exact type is compared, so subclasses of these widgets are ignored.
		if (target.GetType() == typeof(UILabel))
		{
			PropertyInfo pInfo;

			UILabel widget = target as UILabel;
			info = source.GetType().GetField(widget.gameObject.name);
			if (info != null)
			{
				widget.text = hlpManager.serialization.fieldInfoToString(info, source);
			}
			else
			{
				pInfo = source.GetType().GetProperty(widget.gameObject.name);
				if (pInfo != null)
				{
					widget.text = hlpManager.serialization.propertyInfoToString(pInfo, source);
				}
			}
		}
		else if (target.GetType() == typeof(cUILabel))
		{
			PropertyInfo pInfo;

			cUILabel widget = target as cUILabel;
			info = source.GetType().GetField(widget.gameObject.name);
			if (info != null)
			{
				widget.text = hlpManager.serialization.fieldInfoToString(info, source);
			}
			else
			{
				pInfo = source.GetType().GetProperty(widget.gameObject.name);
				if (pInfo != null)
				{
					widget.text = hlpManager.serialization.propertyInfoToString(pInfo, source);
				}
			}
		}
		else if (target.GetType() == typeof(UICheckbox))
		{
			UICheckbox checkbox = target as UICheckbox;
			info = source.GetType().GetField(checkbox.gameObject.name);
			if (info != null)
			{
				bool isChecked = (bool)info.GetValue(source);
				string func = checkbox.functionName;

				// The callback name is blanked while the state is set, so the checkbox does not
				// report back a change made in code.
				checkbox.functionName = string.Empty;
				checkbox.isChecked = isChecked;
				checkbox.functionName = func;
			}
		}
		else if (target.GetType() == typeof(UITexture))
		{
			UITexture widget = target as UITexture;
			info = source.GetType().GetField(widget.gameObject.name);
			Texture2D tex = null;
			if (info != null)
			{
				tex = info.GetValue(source) as Texture2D;
			}
			if (tex != null)
			{
				// A new material is made so other widgets that share the original material keep
				// their own texture.
				Material mat = new Material(widget.material);
				mat.mainTexture = tex;
				widget.material = mat;
			}
		}
	}

	/// <summary> Serializes the targeted widgets into the source:
	/// 	You are allowed to use :(dot) in games objects, to call subobjects in the source.
	/// 	Example: just register "name" ias source with the name of the gameObject as value 
	/// 	and e.g. "name:text" as gameObject name is allowed as well. In this case the value of text from name will be set
	/// 	to from the targeted widget.</summary>
	public static void serialize(object source, object[] targets)
	{
		foreach (object target in targets)
		{
			//Get Widget
			MonoBehaviour widget = target as MonoBehaviour;
			if (widget != null)
			{
				if (widget.gameObject.name.IndexOf(":") != -1)
				{
					string[] sNames = widget.gameObject.name.Split(':');
					widget.gameObject.name = sNames[1];

					//Get Source
					FieldInfo objInfo = source.GetType().GetField(sNames[0]);
					//serialize
					serializeSource(target, objInfo.GetValue(source));
					widget.gameObject.name = string.Join(":", sNames);
				}
				else
				{
					//serialize
					serializeSource(target, source);
				}
			}
		}
	}

	/// <summary> Serializes the targeted widget into the source. </summary>
	public static void serializeSource(object target, object source)
	{
		// Only checkboxes are written back; labels and textures are one-way.
		if (target.GetType() == typeof(UICheckbox))
		{
			FieldInfo info;
			UICheckbox cb = target as UICheckbox;
			info = source.GetType().GetField(cb.gameObject.name);
			if (info != null)
			{
				info.SetValue(source, cb.isChecked);
			}
		}
	}

	/// <summary> Returns string field value </summary>
	public static string getStringFieldValue(string fieldName, object source)
	{
		FieldInfo info = source.GetType().GetField(fieldName);
		if (info != null)
		{
			return info.GetValue(source) as string;
		}
		else
		{
			return string.Empty;
		}
	}
}
