/*
 * While retain is set, owned blocks are kept inside the collider's bounds and eased toward this
 * object's x/z centre, keeping their own height.
 */
using UnityEngine;

public class PostGoal : Goal
{
	protected virtual void CoerceBall(Transform ct)
	{
		Vector3 c = collider.ClosestPointOnBounds(ct.position);
		ct.position = new Vector3(c.x, ct.position.y, c.z);
	}

    void FixedUpdate()
    {
        if (retain)
        {
            foreach (Block b in OwnedBalls)
			{
				if (!collider.bounds.Contains(b.transform.position))
				{
					CoerceBall(b.transform);
				}
                // Moves at most two units per second of fixed timestep.
                b.transform.position = Vector3.MoveTowards(b.transform.position, new Vector3(transform.position.x, b.transform.position.y, transform.position.z), Time.fixedDeltaTime * 2);
			}
        }
    }

    void Update()
    {
        // Repeats the same pull every rendered frame, still stepped by fixedDeltaTime.
        FixedUpdate();
    }

	protected override bool OnBlockEnter(Block b)
	{
		return b.GetComponent<HeldObject>().owner;
	}
}
