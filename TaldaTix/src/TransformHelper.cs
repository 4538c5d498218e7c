/*
 * Static helpers for Unity transforms: one eases an object's rotation toward a facing direction,
 * and two search a hierarchy depth-first for the first child with a given name or the first
 * component of a type.
 */
using UnityEngine;

internal class TransformHelper
{
    public static void LookAtTarget(Vector3 targetDirection, Transform transform, float rotationSpeed)
    {
        if (targetDirection != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(targetDirection, Vector3.up);
            // rotationSpeed is the Lerp fraction, clamped to 0–1: at 0.1 each call closes a tenth
            // of the remaining gap, so repeated calls ease in rather than turn at a fixed rate.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, rotationSpeed);
        }
    }

    public static Transform FindChild(Transform trans, string goName)
    {
        Transform child = trans.Find(goName);
        if (child != null)
            return child;
        Transform found = null;
        // Only when no direct child matches does the search descend, child by child in order,
        // returning the first hit or null.
        for (int i = 0; i < trans.childCount; i++)
        {
            child = trans.GetChild(i);
            found = FindChild(child, goName);
            if (found != null)
                return found;
        }
        return null;
    }

    public static T FindComponent<T>(Transform trans)
    {
        T somecomponent = trans.GetComponent<T>();
        if (somecomponent != null)
            return somecomponent;
        for (int i = 0; i < trans.childCount; i++)
        {
            somecomponent = trans.GetChild(i).GetComponent<T>();
            if (somecomponent != null)
                return somecomponent;

            if (somecomponent == null)
            {
                somecomponent = FindComponent<T>(trans.GetChild(i).transform);
                if (somecomponent != null)
                    return somecomponent;
            }
        }
        return somecomponent;
    }
}
