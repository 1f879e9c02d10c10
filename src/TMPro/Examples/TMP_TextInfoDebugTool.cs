/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;



namespace TMPro.Examples
{
    public class TMP_TextInfoDebugTool : MonoBehaviour
    {

    }
}
