using UnityEngine;

/// <summary>
/// The Transform Master is to be used when a set of objects need to share the same transform values. For instance,
/// the sprites that make up a found pixel logo are copies, but need to all be transformed before they are played.
/// 
/// Consider using this when all that is needed is a reference to a transform, otherwise we need to instead consider
/// making a Master Interface.
/// 
/// Be aware, the Transform master cannot be sure if the 0th value is valid, please confirm that before use.
/// </summary>
public class TransformMaster : MonoBehaviour {
    /// <summary>
    /// Reads come from element 0 only; writes go to every element and have no null check.
    /// </summary>
    public Transform[] underlings;

    //position
    public Vector3 GetPosition(){
        // An empty array or null first element reads as zero.
        if(underlings.Length == 0 || underlings[0] == null)
            return Vector3.zero;
        return underlings[0].position;
    }
    public Vector3 GetLocalPosition(){
        if(underlings.Length == 0 || underlings[0] == null)
            return Vector3.zero;
        return underlings[0].localPosition;
    }

    //rotation
    public Vector3 GetEulerAngles(){
        if(underlings.Length == 0 || underlings[0] == null)
            return Vector3.zero;
        return underlings[0].eulerAngles;
    }
    public Vector3 GetLocalEulerAngles(){
        if(underlings.Length == 0 || underlings[0] == null)
            return Vector3.zero;
        return underlings[0].localEulerAngles;
    }

    //scale
    public Vector3 GetLocalScale(){
        // Scale falls back to one rather than zero so a missing transform reads as unscaled.
        if(underlings.Length == 0 || underlings[0] == null)
            return Vector3.one;
        return underlings[0].localScale;
    }

    //position
    public void SetPosition(Vector3 value){
        // World position is set on each underling, so underlings with different parents end at the
        // same world point.
        for(int ii = 0; ii < underlings.Length; ii++){
            underlings[ii].position = value;
        }
    }
    /// <summary>
    /// Local values are copied as-is, so underlings with differently transformed parents can differ
    /// in world space.
    /// </summary>
    public void SetLocalPosition(Vector3 value){
        for(int ii = 0; ii < underlings.Length; ii++){
            underlings[ii].localPosition = value;
        }
    }

    //rotation
    public void SetEulerAngles(Vector3 value){
        for(int ii = 0; ii < underlings.Length; ii++){
            underlings[ii].eulerAngles = value;
        }
    }
    public void SetLocalEulerAngles(Vector3 value){
        for(int ii = 0; ii < underlings.Length; ii++){
            underlings[ii].localEulerAngles = value;
        }
    }

    //scale
    public void SetLocalScale(Vector3 value){
        for(int ii = 0; ii < underlings.Length; ii++){
            underlings[ii].localScale = value;
        }
    }
}
