// Stand-in for Unity's Android Java bridge (AndroidJavaObject / AndroidJavaClass): declared only, no Java here.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
	}
}
