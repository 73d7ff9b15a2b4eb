/*
 * Deactivates every listed transform on awake, then reactivates one chosen at random from the
 * first two entries.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;

public class Garbage : MonoBehaviour
{

		public List <Transform> garbage = new List<Transform> ();

		void Awake ()
		{
				foreach ( Transform one in garbage ) {
						one.active = false;
				}
				int index = Random.Range ( 0, 2 );
				garbage [index].active = true;
		}
}
