/*
 * Contract for objects that grab a Rigidbody and report what they hold.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

    public interface IHoldObject
    {
        bool Hold(Rigidbody held);

        IEnumerable<Rigidbody> Held { get;}
    }
