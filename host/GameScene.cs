// Scene 2, the game, as its scene file would hold it.
using UnityEngine;

namespace Host
{
    public static class GameScene
    {
        public static void Build()
        {
            Scenes.Camera();
        }
    }
}
