/*
 * Basic enemy of Enemy type that moves at 100 pixels per second in a random unit direction from a
 * random on-screen point, using GameObjectBase's update and draw.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameLib.ClassFiles
{
    public class NpcBase : GameObjectBase
    {
        public NpcBase()
        {
            type = ObjectType.Enemy;
            speed = 100;
            direction = Stuff.RandomDirection();
            position = Stuff.RandomPointOnScreen();
        }

        public override void Update(float elaps)
        {

            base.Update(elaps);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
