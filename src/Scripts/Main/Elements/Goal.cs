using System.Collections.Generic;
using UnityEngine;

public class Goal : MonoBehaviour
{
	public bool retain;

	private List<Block> allBalls = new List<Block>();
	private List<Block> ownedBalls = new List<Block>();

	// The blocks inside the goal: entered and not yet left
	public IEnumerable<Block> AllBalls
	{
		get { return allBalls; }
	}

	// The blocks that OnBlockEnter took when they came in
	public IEnumerable<Block> OwnedBalls
	{
		get { return ownedBalls; }
	}

	protected virtual bool OnBlockEnter(Block b)
	{
		return true;
	}

	void OnTriggerEnter(Collider c)
	{
		Block b = c.GetComponent<Block>();
		if (b == null || allBalls.Contains(b))
			return;

		allBalls.Add(b);
		if (OnBlockEnter(b))
			ownedBalls.Add(b);
	}

	void OnTriggerExit(Collider c)
	{
		Block b = c.GetComponent<Block>();
		allBalls.Remove(b);
		ownedBalls.Remove(b);
	}
}
