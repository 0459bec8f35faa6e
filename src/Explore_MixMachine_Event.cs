/*
 * Declares an EventManager subclass that adds no members.
 */
using UnityEngine;
using ScottGarland;

public class Explore_MixMachine_Event : EventManager {
}
