// Stand-in for Unity's sprite atlas (UnityEngine.U2D.SpriteAtlas): the packed art is absent, so GetSprite hands out
// a blank placeholder Sprite named as asked.
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public SpriteAtlas() { }

        public Sprite GetSprite(string name)
        {
            Sprite s = new Sprite();
            s.name = name;
            return s;
        }
    }
}
