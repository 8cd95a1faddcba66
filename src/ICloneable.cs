/*
 * Declares a contract for objects that hand back a copy through Clone.
 */
using UnityEngine;

public interface ICloneable
{
    object Clone();
}
