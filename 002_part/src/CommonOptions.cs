/*
 * Declares an empty singleton type that adds nothing to the shared Singleton base.
 */
using UnityEngine;

public class CommonOptions:Singleton<CommonOptions>
{

}
