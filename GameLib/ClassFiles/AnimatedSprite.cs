/*
 * Frame animation over Sprite: SetAnimation or SetButtonAnimation fills frames with rectangles
 * from the 100-pixel sprite-sheet grid, and Update, called each frame, advances through them and
 * copies the current one into source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace GameLib.ClassFiles
{
    public class AnimatedSprite : Sprite 
    {
        /// <summary>
        /// Shared by all instances: 12 frames per second, about 0.083 s per frame.
        /// </summary>
        public static float timeBetweenFrames = 1.0f / 12.0f;

        public List<Rectangle> frames;
        public int currentFrame;
        public float exposure;
        public bool loopAnimation;
     
        public AnimatedSprite()
        {
            frames = new List<Rectangle>();
            currentFrame = 0;
            loopAnimation = true;

        }

        public void SetAnimation(int x, int y, int framesAmount, int spriteSize)
        {
            LoadSprite(200, 0, spriteSize);

            int size = 100;
            frames.Clear();
            for (int f = 0; f < framesAmount; f++)
            {
                // Each frame steps spriteSize/100 cells down column x. For example,
                // SetAnimation(7, 0, 6, 100) gives 100x100 rectangles at x 700 and y 0 to 500, and
                // with spriteSize 200 the step is two cells.
                frames.Add(new Rectangle(x * size, (y + (f * (spriteSize / size))) * size, spriteSize, spriteSize));
            }

            currentFrame = 0;
        }

        public void SetButtonAnimation(int x, int y, int framesAmount)
        {
            int spriteSize = 200;
            
            LoadSprite(200, 0, spriteSize);
            // Doubled so the pivot sits at the centre of the 400-pixel-wide frames built below.
            origin.X *= 2;

            int size = 100;
            frames.Clear();
            for (int f = 0; f < framesAmount; f++)
            {
                frames.Add(new Rectangle(x * size, (y + (f * (spriteSize / size))) * size, spriteSize * 2, spriteSize));
            }

            currentFrame = 0;
        }

        public void Update(float elaps)
        {
            if (frames.Count > 0)
            {
                exposure += elaps;

                // The overshoot is dropped when exposure resets to 0. The index moves before
                // source is set, so frames[0] first shows after a wrap, and without looping the
                // last frame holds.
                if (exposure > timeBetweenFrames)
                {
                    if (currentFrame < frames.Count)
                    {
                        exposure = 0;
                        currentFrame++;
                    }
                    
                    if (currentFrame >= frames.Count)
                    {
                        if (loopAnimation)
                            currentFrame = 0;
                        else
                            currentFrame = frames.Count - 1;
                    }
                   
                    source = frames[currentFrame];
                }
            }
        }
    }
}
