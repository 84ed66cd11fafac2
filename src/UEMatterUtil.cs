/*
 * Declares UEMatterUtil with no members.
 */
using BelraVex;
using UnityEngine;

public class UEMatterUtil
{
}
