/*
 * Turns right-thumbstick input into horizontal and vertical orbit angles and builds view and
 * rotation matrices from them around a given position. HandleInput must run before
 * UpdateViewMatrix each frame. On each axis it either applies stick input or, while that axis is
 * locked, eases the angle toward a preset target by a fixed fraction per call until it is within
 * 0.01 radians. The right trigger eases the pitch to a quarter turn, and a new right-shoulder
 * press turns the yaw by half a turn; stick input on that axis is ignored until the ease finishes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace FallingBlocks
{
    class Camera
    {
        #region Member Variables

        const float RotateSpeed = 1.0f;
        /// <summary>
        /// Fraction of the remaining gap closed per HandleInput call, so easing speed depends on
        /// the frame rate rather than deltaTime.
        /// </summary>
        const float LerpSpeed = 0.2f;

        bool lockHorizontal;
        bool lockVertical;
        /// <summary>
        /// Set when a trigger ease ends so the pitch eases back to the stick angle instead of
        /// jumping; cleared once within 0.01 of it.
        /// </summary>
        bool lerpLockVertical;

        /// <summary>
        /// Height above the tracked position, added to both the eye and the look-at point.
        /// </summary>
        Vector3 cameraOffset = new Vector3(0, 7f, 0);
        public Vector3 CameraOffset
        {
            get { return cameraOffset; }
        }

        float horizontalRotation;
        float verticalRotation;
        /// <summary>
        /// Pitch accumulated from the stick and clamped to ±π/2; verticalRotation follows it when
        /// no trigger ease is running.
        /// </summary>
        float previousVerticalRotation;
        float targetHorizontalRotation;
        float targetVerticalRotation;

        int centreScreenX;
        int centreScreenY;

        Matrix viewMatrix;
        public Matrix ViewMatrix
        {
            get { return viewMatrix; }
        }
        Matrix yRotationMatrix;
        public Matrix YRotationMatrix
        {
            get { return yRotationMatrix; }
        }
        Matrix rotationMatrix;
        public Matrix RotationMatrix
        {
            get { return rotationMatrix; }
        }

        #endregion

        public Camera(int centreScreenX, int centreScreenY)
        {
            this.centreScreenX = centreScreenX;
            this.centreScreenY = centreScreenY;

            horizontalRotation = verticalRotation = 0.0f;
        }


        public void HandleInput(float deltaTime, InputState input, int controllingPlayer)
        {
            // A 0.1 deadzone on the trigger; holding it keeps re-arming the vertical lock.
            if (input.CurrentGamePadStates[controllingPlayer].Triggers.Right >= 0.1f)
            {
                targetVerticalRotation = MathHelper.PiOver2;
                lockVertical = true;
            }

            PlayerIndex playerIndex;
            if (input.IsNewButtonPress(Buttons.RightShoulder, (PlayerIndex)controllingPlayer, out playerIndex))
            {
                // The target is relative to the current yaw, so a press mid-ease adds a further
                // half turn from wherever the ease has reached.
                targetHorizontalRotation = horizontalRotation - MathHelper.Pi;
                lockHorizontal = true;
            }

            if (!lockVertical)
            {
                if (input.CurrentGamePadStates[controllingPlayer].ThumbSticks.Right.Y != 0)
                {
                    float movement;
                    // Without InvertY the stick value is negated, and the subtraction below turns
                    // pushing up into a larger pitch.
                    if (ScreenManager.InvertY)
                        movement = input.CurrentGamePadStates[controllingPlayer].ThumbSticks.Right.Y;
                    else
                        movement = -input.CurrentGamePadStates[controllingPlayer].ThumbSticks.Right.Y;
                    previousVerticalRotation -= RotateSpeed * ScreenManager.Sensitivity * movement * deltaTime;
                    previousVerticalRotation = MathHelper.Clamp(previousVerticalRotation, -MathHelper.PiOver2, MathHelper.PiOver2);
                }
                verticalRotation = MathHelper.Lerp(verticalRotation, previousVerticalRotation, LerpSpeed);
                // Once the eased pitch catches up, later frames copy the stick angle directly.
                if (Math.Abs(verticalRotation - previousVerticalRotation) < 0.01)
                    lerpLockVertical = false;
                if (!lerpLockVertical)
                    verticalRotation = previousVerticalRotation;
            }
            else
            {
                verticalRotation = MathHelper.Lerp(verticalRotation, targetVerticalRotation, LerpSpeed);
                // Within 0.01 radians the angle snaps exactly to the target, control returns to
                // the stick, and lerpLockVertical makes the way back eased.
                if (Math.Abs(verticalRotation - targetVerticalRotation) < 0.01)
                {
                    lockVertical = false;
                    lerpLockVertical = true;
                    verticalRotation = targetVerticalRotation;
                }
            }

            if (!lockHorizontal)
            {
                if (input.CurrentGamePadStates[controllingPlayer].ThumbSticks.Right.X != 0)
                {
                    float movement;
                    movement = input.CurrentGamePadStates[controllingPlayer].ThumbSticks.Right.X;
                    // Yaw is not clamped and can grow without bound.
                    horizontalRotation -= RotateSpeed * ScreenManager.Sensitivity * movement * deltaTime;
                }
            }
            else
            {
                horizontalRotation = MathHelper.Lerp(horizontalRotation, targetHorizontalRotation, LerpSpeed);
                if (Math.Abs(horizontalRotation - targetHorizontalRotation) < 0.01)
                {
                    lockHorizontal = false;
                    horizontalRotation = targetHorizontalRotation;
                }
            }
        }

        public void UpdateViewMatrix(Vector3 position)
        {
            yRotationMatrix = Matrix.CreateRotationY(horizontalRotation);
            rotationMatrix = Matrix.CreateRotationX(verticalRotation) * yRotationMatrix;

            // The look-at point is one unit along the rotated forward vector from the eye; with
            // both angles 0 it is position + offset + (0,0,-1).
            Vector3 transformedCameraPosition = position + Vector3.Transform(Vector3.Forward, rotationMatrix) + cameraOffset;

            // The up vector rotates with the view so it never lines up with the look direction at
            // a pitch of ±π/2.
            Vector3 transformedUpVector = Vector3.Transform(Vector3.Up, rotationMatrix);

            viewMatrix = Matrix.CreateLookAt(position + cameraOffset, transformedCameraPosition, transformedUpVector);
        }
    }
}
