// Stand-in for the Anima2D animation package's SpriteMeshInstance (namespace Anima2D), which no
// registry serves: a component whose color holds what was set last. It renders nothing.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
