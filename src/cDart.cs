/*
 * A type that only inherits cHitable and adds no members of its own.
 */
using UnityEngine;

public class cDart : cHitable {
}
