/*
 * Tags a game object with one of three block colors, chosen per instance.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    public enum Color
    {
        Red,
        Green,
        Blue,
    }

    public Color color;
}
