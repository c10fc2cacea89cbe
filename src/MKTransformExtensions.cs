/*
 * Transform helpers for a depth-first search by name and for destroying objects and children,
 * using the destroy call suited to edit mode or play mode.
 */
using UnityEngine;

public static class MKTransformExtensions
{
    /// <summary>
    /// Checks the transform itself before its children and goes depth-first in child order, so the
    /// first match in that order is returned. Returns null when nothing matches.
    /// </summary>
    public static Transform FindDeepChild(this Transform i_Target, string i_Name)
    {
        if (i_Target.name == i_Name)
        {
            return i_Target;
        }
        
        for (int i = 0; i < i_Target.childCount; i++)
        {
            var result = FindDeepChild(i_Target.GetChild(i), i_Name);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }
    
    public static void RemoveAllChild(this Transform i_Transform)
    {
	    if (!Application.isPlaying)
	    {
		    // DestroyImmediate removes the child at once, so index 0 is always the next remaining
		    // child until none are left.
		    while (i_Transform.childCount > 0)
		    {
			    UnityEngine.Object.DestroyImmediate(i_Transform.GetChild(0).gameObject);
		    }
	    }
	    else
	    {
		    // Destroy is deferred to the end of the frame, so childCount stays the same during the
		    // loop and every index stays valid.
		    int childCount = i_Transform.childCount;
		    for (int i = 0; i < childCount; ++i)
		    {
			    UnityEngine.Object.Destroy(i_Transform.GetChild(i).gameObject);
		    }
	    }
    }
    
    public static void DestroySafe(GameObject i_GameObject)
    {
	    // Unity rejects the deferred Destroy outside play mode, so edit mode uses
	    // DestroyImmediate.
	    if (i_GameObject != null)
	    {
		    if (!Application.isPlaying)
		    {
			    UnityEngine.Object.DestroyImmediate(i_GameObject);
		    }
		    else
		    {
			    UnityEngine.Object.Destroy(i_GameObject);
		    }
	    }
    }
}
