// Stand-in of the engine's image effect GrayscaleEffect (Unity's standard assets) for building and running the game without Unity: it only has Behaviour.enabled.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
