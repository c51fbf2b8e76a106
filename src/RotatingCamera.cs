#region File Description
//-----------------------------------------------------------------------------
// RotatingCamera.cs
//
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace FallingBlocks
{

    /// <summary>
    /// The camera that is used when showing the background in the menu screens. This class moves around the scene, and keeps it rotating
    /// each time the Update method is called
    /// </summary>
    class RotatingCamera
    {
        #region Variables

        //The Y position of the camera
        float yPos;

        //Our horisantalrotation, this is the variable that keeps track of the camera's rotation around the Y axis
        float horizontalRotation;

        //The viewmatrix that needs to be shown for the camera position. This is kept because otheriwse it would be updated every frame,
        //when it's changed but in only sometimes
        Matrix viewMatrix;
        #endregion

        #region Properties

        /// <summary>
        /// The viewmatrix of this camera
        /// </summary>
        public Matrix ViewMatrix
        {
            get { return viewMatrix; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The constructor for the rotating camera. It sets all variables to default state
        /// </summary>
        public RotatingCamera()
        {
            //Set the rotations to 0
            horizontalRotation = 0f;
        }


        /// <summary>
        /// Updates the Rotating camera by rotating it around the origo (changing the horizontalrotation), and slowly bringing it up to the height
        /// of camera the blockmanager wants it on
        /// </summary>
        /// <param name="deltaTime"></param>
        public void Update(float deltaTime, float maxY)
        {
            // Advances one full orbit every 20 seconds of deltaTime.
            horizontalRotation += MathHelper.TwoPi / 20f * deltaTime;

            //Move the y position towards the maxY from the blockmanager
            if(maxY>0)
                yPos = MathHelper.Lerp(yPos, maxY, 0.01f);
        }

        /// <summary>
        /// Updates the viewMatrix, to be the current state of the camera
        /// </summary>
        public void UpdateViewMatrix()
        {
            //Calculate our position, by taking the mathematical values of cos and sin of the horizontal rotation,
            //and give it the lenght 120 (our distance from the origo
            Vector3 cameraPosition = new Vector3(120 * (float)Math.Cos(horizontalRotation), yPos+40, 120 * (float)Math.Sin(horizontalRotation));

            //Set the viewmatrix, with the look at method, where the position we look at changes with the Y position, and we have the world up (Y axis)
            viewMatrix = Matrix.CreateLookAt(cameraPosition, new Vector3(0, yPos, 0), Vector3.Up);
        }

        #endregion
    }
}
