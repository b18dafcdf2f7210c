/*
 * Adds nothing to CutManager; it exists as a separate component type.
 */
using UnityEngine;

public class MiniCutManager : CutManager
{
}
