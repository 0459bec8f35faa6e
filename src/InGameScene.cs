/*
 * Empty scene class that only inherits BCScene.
 */
using UnityEngine;

public class InGameScene : BCScene {

}
