using UnityEngine;

/// <summary>
/// Displays a referenced resource and automatically validates resource.
/// </summary>
public class SerializeResource : MonoBehaviour
{
	#region members

	/// <summary> Resource id of the targeted resource </summary>
	public string resourceId;
	/// <summary> Label which displays the value </summary>
	public UILabel label;
	/// <summary> Defines if the value is beeing delimited </summary>
	public bool delimiter;
	/// <summary> defines which charater is used as a delimiter </summary>
	public string delimiterChar;

	#endregion

	void OnEnable()
	{
		if (label == null)
		{
			//Try to get label from source
			label = gameObject.GetComponent<UILabel>();
		}

		//validate resource
		updateView();

		//Register changed event
		ResourceManager.resourceChangedEvent += updateView;
		// Prints every handler now subscribed, one line on each enable.
		foreach (System.Action todo in ResourceManager.resourceChangedEvent.GetInvocationList())
		{
			print("SerializeResource: Event " + todo.Method.Name);
		}
	}

	void OnDisable()
	{
		// Unsubscribing on disable keeps the static event from calling a disabled or destroyed
		// object.
		ResourceManager.resourceChangedEvent -= updateView;
	}

	/// <summary> Validates resource and updates label </summary>
	public void updateView()
	{
		if (label)
		{
			// An empty delimiter falls back to a comma; a null one is not replaced.
			if (delimiterChar == string.Empty)
			{
				delimiterChar = ",";
			}

			if (delimiter)
			{
				label.text = hlpManager.nummeric.delimiter(Singleton<ResourceManager>.instance.getResourceValue(resourceId).ToString(), delimiterChar);
			}
			else
			{
				label.text = Singleton<ResourceManager>.instance.getResourceValue(resourceId).ToString();
			}
		}
	}
}
