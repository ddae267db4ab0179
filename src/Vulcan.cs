/*
 * Holds a single public events flag and has no behaviour of its own.
 */
using UnityEngine;

public class Vulcan : MonoBehaviour
{
    public bool events;
}
