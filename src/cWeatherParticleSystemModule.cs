/*
 * Drives a weather particle system. It hides the system at start, sets emission as a fraction of a
 * maximum rate and sets the simulation speed. It resizes the emitter shape to the screen and keeps
 * live particles near the camera. Awake records the original scales and position that
 * sizeSync_Apply measures against. On every other LateUpdate, live particles that drift outside a
 * box around the camera are shifted by a fixed period, so the effect covers the view without
 * re-emitting.
 */
using UnityEngine;

public class cWeatherParticleSystemModule : MonoBehaviour
{
    private const float SCREEN_FILL_SURPLUS = 1.0f;

    public bool mParticleScaleToFitScreen;
    public bool mPerformCameraWrapping;

    /// <summary>
    /// Particles per second at full emission. Awake cuts it to 60% on mobile, for example from 50
    /// to 30.
    /// </summary>
    public float mEmmissionRateMax = 50;

    [System.NonSerialized]
    private ParticleSystem mParticlesystem;
    [System.NonSerialized]
    private ParticleSystem.Particle[] mCurrentParticles_ForManualUpdate;

    [System.NonSerialized]
    private Vector3 mOriginalScale_GameObject;
    [System.NonSerialized]
    private Vector3 mOriginalScale_ParticleShape;
    [System.NonSerialized]
    private Vector3 mOriginalLocalPosition;

    [System.NonSerialized]
    private bool mIsCurrentlyEmitting = false;
    /// <summary>
    /// Flipped on each LateUpdate, and wrapping runs on the frames where it becomes true, so its
    /// serialized start value sets the phase.
    /// </summary>
    public bool mEveryOtherFrame = false;

    public void Awake()
    {
        mParticlesystem = this.GetComponent<ParticleSystem>();

        mOriginalScale_GameObject = this.transform.localScale;
        mOriginalLocalPosition = this.transform.localPosition;

        if (mParticlesystem)
        {
            mOriginalScale_ParticleShape = mParticlesystem.shape.scale;

            if (cUtil.isMobile())
            {
                mEmmissionRateMax *= 0.6f;
            }
        }

        // Starts hidden until a caller shows it with setVisible.
        setVisible(false);
    }

    public void setVisible(bool visibleIn)
    {
        // SetActive is called only when the active state would actually change.
        if (mParticlesystem && mParticlesystem.gameObject.activeSelf != visibleIn)
        {
            mParticlesystem.gameObject.SetActive(visibleIn);
        }
    }

    public void particle_SetEmission(float percentIn, bool transitionImmediately)
    {
        if (mParticlesystem == null)
        {
            return;
        }
        ParticleSystem.EmissionModule pem = mParticlesystem.emission;
        // The rate is the fraction times the maximum, for example 0.5 × 50 = 25 per second.
        pem.rateOverTime = percentIn * mEmmissionRateMax;

        //for snap case, 
        if (transitionImmediately && percentIn <= 0.3f)
        {
            // An immediate change to 30% or less also clears the particles already alive.
            mParticlesystem.Clear();
        }
        // Any positive fraction counts as emitting, which lets LateUpdate wrap particles.
        mIsCurrentlyEmitting = (percentIn > 0.0f);
    }

    public void particle_SetOverallSimulationSpeed(float speedIn)
    {
        if (mParticlesystem == null)
        {
            return;
        }
        ParticleSystem.MainModule mainMod = mParticlesystem.main;
        mainMod.simulationSpeed = speedIn;
    }

    //only call on window or resolution change
    public void sizeSync_Apply()
    {
        if (mParticlesystem == null)
        {
            return;
        }

        if (mParticleScaleToFitScreen)
        {
            ParticleSystem.ShapeModule shapeMod = mParticlesystem.shape;

            // Dividing by the object's original scale cancels that scale, so the emitter's scaled
            // size matches cUtil.mUnityW and mUnityH. For example, width 20 with object scale x 2
            // gives shape x 10. The z component becomes 0.
            shapeMod.scale = new Vector3((cUtil.mUnityW * SCREEN_FILL_SURPLUS / mOriginalScale_GameObject.x), (cUtil.mUnityH * SCREEN_FILL_SURPLUS / mOriginalScale_GameObject.y));            
        }
        else
        {
            // A uniform multiplier makes the scaled shape width equal cUtil.mUnityW. With width
            // 20, shape x 5 and object x 2, sizeMult is 2, so both the shape and the original
            // local offset double.
            float sizeMult = cUtil.mUnityW * SCREEN_FILL_SURPLUS;

            sizeMult /= mOriginalScale_ParticleShape.x * mOriginalScale_GameObject.x;

            Vector3 nscale = mOriginalScale_ParticleShape;
            nscale *= sizeMult;

            ParticleSystem.ShapeModule shapeMod = mParticlesystem.shape;
            shapeMod.scale = nscale;

            this.transform.localPosition = mOriginalLocalPosition * sizeMult;            
        }
    }

    private void LateUpdate()
    {
        if (mParticlesystem == null)
        {
            return;
        }

        mEveryOtherFrame = !mEveryOtherFrame;
        if (!mEveryOtherFrame)
            return;

        if (mPerformCameraWrapping //this is how to disable - cWeatherParticleSystemModule.cs
            && mIsCurrentlyEmitting
            && cCamera.mCameraComponent != null
            )
        {
            // The buffer only grows, to the current max particle count, so it is not reallocated
            // every frame.
            if (mCurrentParticles_ForManualUpdate == null || mCurrentParticles_ForManualUpdate.Length < mParticlesystem.main.maxParticles)
            {
                mCurrentParticles_ForManualUpdate = new ParticleSystem.Particle[mParticlesystem.main.maxParticles];
            }

            int totalAlive = mParticlesystem.GetParticles(mCurrentParticles_ForManualUpdate);

            //do pan
            Vector3 camPos = cCamera.mCameraComponent.transform.position;

            // The bounds reach 1.3 half-screens from the camera, past the visible edge.
            float targetBorderCull = 1.3f;

            float left = camPos.x - cUtil.mUnityWHalf * targetBorderCull;
            float right = camPos.x + cUtil.mUnityWHalf * targetBorderCull;

            // The wrap period of 1.25 screens is smaller than the bounds' 2.6 half-screen span, so
            // a particle just past an edge lands back inside. With mUnityW 20 and camera x 0, the
            // bounds are -13 to 13, and a particle at 14 moves to -11.
            float periodW = cUtil.mUnityW * 1.25f;

            float up = camPos.y + cUtil.mUnityHHalf * targetBorderCull;

            float down = camPos.y - cUtil.mUnityHHalf * targetBorderCull;
            float periodH = cUtil.mUnityH * 1.25f;

            bool hasModified = false;
            for (int p = 0; p < totalAlive; p++)
            {
                if (mCurrentParticles_ForManualUpdate[p].position.x > right 
                    )
                {
                    hasModified = true;
                    mCurrentParticles_ForManualUpdate[p].position = new Vector3(mCurrentParticles_ForManualUpdate[p].position.x - periodW, mCurrentParticles_ForManualUpdate[p].position.y, mCurrentParticles_ForManualUpdate[p].position.z);
                }
                else if (mCurrentParticles_ForManualUpdate[p].position.x < left 
                    )
                {
                    hasModified = true;
                    mCurrentParticles_ForManualUpdate[p].position = new Vector3(mCurrentParticles_ForManualUpdate[p].position.x + periodW, mCurrentParticles_ForManualUpdate[p].position.y, mCurrentParticles_ForManualUpdate[p].position.z);

                }

                // The vertical check is separate, so a particle past a corner moves on both axes
                // in one pass.
                if (mCurrentParticles_ForManualUpdate[p].position.y > up
                    )
                {
                    hasModified = true;
                    mCurrentParticles_ForManualUpdate[p].position = new Vector3(mCurrentParticles_ForManualUpdate[p].position.x, mCurrentParticles_ForManualUpdate[p].position.y - periodH, mCurrentParticles_ForManualUpdate[p].position.z);
                }
                else if (mCurrentParticles_ForManualUpdate[p].position.y < down
                   )
                {
                    hasModified = true;
                    mCurrentParticles_ForManualUpdate[p].position = new Vector3(mCurrentParticles_ForManualUpdate[p].position.x, mCurrentParticles_ForManualUpdate[p].position.y + periodH, mCurrentParticles_ForManualUpdate[p].position.z);
                }
            }

            // Particles are written back only when at least one was moved.
            if (hasModified)
            {
                mParticlesystem.SetParticles(mCurrentParticles_ForManualUpdate, totalAlive);
            }

        }
    }
}
