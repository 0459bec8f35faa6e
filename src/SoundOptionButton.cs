/*
 * Declares a singleton-derived component with no members of its own.
 */
using UnityEngine;

public class SoundOptionButton : MonoSingleton<SoundOptionButton> {

}
