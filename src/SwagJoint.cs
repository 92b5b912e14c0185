/*
 * Tags an object with one named rig joint, including the ROOT, RIG_ROOT and DISCONNECTED values.
 */
using UnityEngine;

public class SwagJoint : MonoBehaviour
{
    public enum Joint { ROOT, LEFT_HIP, LEFT_KNEE, LEFT_FOOT, RIGHT_HIP, RIGHT_KNEE, RIGHT_FOOT, SPINE_01, SPINE_02, HEAD, LEFT_SHOULDER, LEFT_ELBOW, LEFT_HAND, RIGHT_SHOULDER, RIGHT_ELBOW, RIGHT_HAND, RIG_ROOT, DISCONNECTED }

    public Joint joint;
}
