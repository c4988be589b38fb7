/*
 * Creates a fixed number of prefab instances up front under an inactive holder object and hands
 * them out in round-robin order.
 */
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
    public GameObject objectType;
    public string getObjectTypeFromResources;

    public int objectCount = 1000;
    GameObject[] objectArray;

    int currentIndex = 0;

    GameObject objectFolder;

    void OnValidate()
    {
        if (objectCount < 1)
        {
            objectCount = 1;
        }
    }

    void Awake()
    {
        // When a Resources path is given, it replaces the inspector prefab.
        if (getObjectTypeFromResources.notNullOrEmpty())
        {
            objectType = Resources.Load(getObjectTypeFromResources) as GameObject;
        }
        objectArray = new GameObject[objectCount];

        objectFolder = new GameObject("objectFolder");

        for (int i = 0; i < objectArray.Length; i++)
        {
            objectArray[i] = Instantiate(objectType) as GameObject;
            objectArray[i].transform.parent = objectFolder.transform;
        }

        // Deactivating the holder keeps every instance inactive in the hierarchy until a caller
        // reparents it.
        objectFolder.SetActive(false);
    }

    public GameObject getNextObject()
    {
        // Wraps around, e.g. with 3 objects calls return indices 0, 1, 2, 0; an instance is handed
        // out again whether or not its caller is done.
        if (currentIndex >= objectArray.Length)
        {
            currentIndex = 0;
        }
        GameObject tmp = objectArray[currentIndex];
        currentIndex++;
        return tmp;
    }
}
