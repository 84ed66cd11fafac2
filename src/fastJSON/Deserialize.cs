/*
 * Declares a delegate that turns a string into an object for deserialization.
 */
using UnityEngine;

namespace fastJSON
{
    public delegate object Deserialize(string data);
}
