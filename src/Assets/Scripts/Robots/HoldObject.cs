/*
 * Grips a rigidbody for a robot gripper. Trigger callbacks count the overlapping colliders of each
 * grabbable body. FixedUpdate, also run from Update, checks whether every gripper joint is past
 * its threshold, takes the candidate nearest the local x centre line, and pins it to this
 * transform. While something is held, the joints are held just past their thresholds, and opening
 * any joint releases the body. GetData and PutData exchange the grip state for a puppet copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(Collider))]
public class HoldObject : MonoBehaviour, ComponentPuppet, ComponentSerializer, IHoldObject {
	
	public Rigidbody holding;
    public bool gripped;
	public RobotJoint[] grippers;
	public float[] scales = new float[] { 1 };
	public float[] thresholds = new float[] { 0.60f };
    Quaternion holdingRotation;
	
	public string GetDataName() {
		return name + ":HoldObject";
	}
	
	bool puppetGripped;
	int puppetObj;
	public bool HasData() {
		// A change is reported when the grip flag or the held object's ID differs from what
		// GetData last sent; -1 stands for nothing held.
		return puppetGripped != gripped || puppetObj != (holding == null ? -1 : holding.GetComponent<SharedObjectProperties>().ID);
	}
	
	public object GetData() {
		var ht = new Hashtable();
		puppetGripped = gripped;
		ht.Add("gripped", puppetGripped);
		puppetObj = holding == null ? -1 : holding.GetComponent<SharedObjectProperties>().ID;
		ht.Add("objId", puppetObj);
        ht.Add("objRot", new float[] { holdingRotation.x, holdingRotation.y, holdingRotation.z, holdingRotation.w });
		return ht;
	}
	
	public void PutData(object data) {
		var ht = (Hashtable) data;
		// Clearing first means a received state replaces the current grip; an objId below zero
		// calls Hold(null), which sets gripped without an object.
		Release();
		if ((bool)ht["gripped"]) {
			int objId = (int)ht["objId"];
			Hold(objId < 0 ? null : FindObjectsOfType(typeof(SharedObjectProperties)).Cast<SharedObjectProperties>().First(so => so.ID == objId).rigidbody);

            float[] r = (float[]) ht["objRot"];
            holdingRotation = new Quaternion(r[0], r[1], r[2], r[3]);
		}
	}
	
	public bool IsClosed() {
		for (int i = 0; i < grippers.Length; i++) {
			// Each position is multiplied by its scales entry before the test, so scales and
			// thresholds need at least as many entries as grippers; an empty grippers array counts
			// as closed.
			if (grippers[i].Position * scales[i] < thresholds[i]) return false;
		}
		return true;
	}
	
	public IEnumerable<Rigidbody> Held {
        get { return holding == null ? new Rigidbody[0] : new []{holding}; }
    }
	
	protected virtual bool HoldRequirement(Rigidbody body) {
		if (!body.CompareTag("Grabbable")) {
			return false;
		}
		return true;
	}
	
	protected virtual bool HoldCondition(Rigidbody body) {
		return true;
	}
	
	public bool Hold(Rigidbody held) {
		if (held != null) {
			if (!HoldRequirement(held)) return false;
			HeldObject holdingObj = held.GetComponent<HeldObject>();
			if (holdingObj != null) {
				// A HeldObject already owned by another transform is refused, so one body can't be
				// taken by two grippers.
				if (holdingObj.owner != null) { return false; }				
				holdingObj.owner = transform;
			}
			holding = held;
            holdingRotation = Quaternion.Inverse(transform.rotation) * held.rotation;
			for (int i = 0; i < grippers.Length; i++) {
				Debug.Log("Set closed " + grippers[i].name);
                // Each joint is set 5% of its range past its threshold: with threshold 0.6, range
                // 0 to 1 and scale 1, the joint goes to 0.65.
                grippers[i].Position = (thresholds[i] + 0.05f * (grippers[i].MaxPosition - grippers[i].MinPosition)) / scales[i];
			}
			Debug.Log("Holding " + held.name);
			gripped = true;
            return true;
		} else {
            Debug.Log("Holding 0");
            gripped = true;
		}
        return false;
	}
	
	public void Release() {
		if (gripped) {
			Debug.Log("Release");
			if (holding != null) {
				HeldObject holdingObj = holding.GetComponent<HeldObject>();
				if (holdingObj != null) {
					holdingObj.owner = null;
				}
			}
			holding = null;
			gripped = false;
		}
	}
	
	void FixedUpdate() {
		if (IsClosed()) {
			if (!gripped) {
				Debug.Log("Hold candidates: " + contained.Count);
                Rigidbody held = null;
				var candidates = contained.Keys.Where(t => HoldCondition(t));
                if (candidates.Any()) {
 				    // Candidates are tried nearest first by absolute local x offset, stopping at
 				    // the first Hold that succeeds.
 				    foreach(var candidate in candidates.OrderBy(t => Mathf.Abs(transform.InverseTransformPoint(t.position).x))) {
                        if (Hold(candidate)) break;
                    }	
                }
                // held is never assigned, so this call only sets gripped; even when no candidate
                // was taken, that stops the search from rerunning until Release.
                Hold(held);
			}
		
			if (holding != null) {
                holding.position = transform.position;
                holding.rotation = transform.rotation * holdingRotation;
				if (!holding.isKinematic) {
					holding.velocity = Vector3.zero;
					holding.angularVelocity = Vector3.zero;
				}
			}
		} else {
			Release();
		}
		if (holding != null) {
			for (int i = 0; i < grippers.Length; i++) {
				// A joint opened more than 6% of its range past its threshold is pulled back to
				// 5%: in the example range, above 0.66 goes back to 0.65.
				if (grippers[i].Position * scales[i] > thresholds[i] + 0.06f * (grippers[i].MaxPosition - grippers[i].MinPosition)) {
                    grippers[i].Position = (thresholds[i] + 0.05f * (grippers[i].MaxPosition - grippers[i].MinPosition)) / scales[i];
				}
			}
		}
	}
	
	void Update() {
		FixedUpdate();
	}
	
	Dictionary<Rigidbody, int> contained = new Dictionary<Rigidbody, int>();
	
	void OnTriggerEnter(Collider c) {
		if (c.attachedRigidbody != null && HoldRequirement(c.attachedRigidbody)) {
			if (contained.ContainsKey(c.attachedRigidbody)) {
				// A body with several colliders enters once per collider; the count keeps it a
				// candidate until its last collider leaves.
				++contained[c.attachedRigidbody];
			} else {
				contained.Add(c.attachedRigidbody, 1);
				Debug.Log("Enter: " + c.attachedRigidbody.name);
			}
		}
	}
	
	void OnTriggerExit(Collider c) {
		if (c.attachedRigidbody != null) {
			if (contained.ContainsKey(c.attachedRigidbody)) {
				if (--contained[c.attachedRigidbody] <= 0) {
					contained.Remove(c.attachedRigidbody);
					Debug.Log("Exit: " + c.attachedRigidbody.name);
				}
			}
		}
	}
}
