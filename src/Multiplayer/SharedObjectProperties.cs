using UnityEngine;

public class SharedObjectProperties : MonoBehaviour {
	public int ID = 0;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
