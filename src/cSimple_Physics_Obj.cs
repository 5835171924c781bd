/*
 * Declares a component that adds nothing to cBasic; all of its behaviour comes from the base
 * class.
 */
using UnityEngine;

public class cSimple_Physics_Obj : cBasic 
{
}
