/*
 * Moves and turns this object smoothly toward a point held at a fixed offset in a target's local
 * space, finding a Player-tagged target if none is assigned.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour 
{
    public Transform followTransform;
    public Vector3 offset = new Vector3(0.0f, 2.5f, -5.0f);
    public float moveSpeed = 1.0f;
    public float turnSpeed = 1.0f;

    private Vector3 goalPos;

	void Start () 
    {
        if (!followTransform)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player)
            {
                followTransform = player.transform;
            }
        }

        if (!followTransform)
        {
            // Disabling stops FixedUpdate, which reads the target without a null check.
            enabled = false;
        }
	}
	
	void FixedUpdate () 
    {
        // The offset turns with the target: the default (0, 2.5, -5) sits 2.5 units above and 5
        // units behind along the target's own axes.
        goalPos = followTransform.position + followTransform.TransformDirection(offset);

        // Each step covers a fraction of the remaining gap, for example 0.02 s times speed 1
        // closes 2% of it, so the motion eases in rather than arriving.
        transform.position = Vector3.Lerp(transform.position, goalPos, Time.deltaTime * moveSpeed);
        transform.rotation = Quaternion.Lerp(transform.rotation, followTransform.rotation, Time.deltaTime * turnSpeed);
	}
}
