/*
 * Drives one enemy submarine as a Unity component. Start caches the transform and fixes the hit
 * counter, speed and looping rates, so it must run before the other methods. While play runs, each
 * frame moves the submarine along its local right axis and turns it around at the Simulator's
 * horizontal bounds. ReceivingImpact counts hits, adds score to Simulator and updates the boss
 * health bar; the last hit marks it dead, after which Update drifts, sinks and tumbles it until a
 * "surface"-tagged trigger destroys it. Coroutines run loops and pitch manoeuvres that Stabilize
 * and StabilizeZ ease back to level, and the looping and going-up/down flags keep manoeuvres from
 * overlapping.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Submarine : MonoBehaviour {

    /// <summary>
    /// Set by CheckChangeDirection and SetDirection. Read by the dead drift, SetMirror and
    /// Stabilize, where right means a yaw of 0 and left a yaw of 180.
    /// </summary>
    public int currentDirection = GameManager.DIRECTION_RIGHT;

    /// <summary>
    /// Units per second along the local right axis; Start adds currentLevel / 100 to it.
    /// </summary>
    public float currentSpeed;
    public float sinkSpeed;
    /// <summary>
    /// Number of hits survived. Bosses get currentLevel / 50 more, and it is the divisor of the
    /// boss health ratio.
    /// </summary>
    public float endured;

    public GameObject effectSmoke;
    public GameObject effectExplosion;
    public GameObject effectExplosionWater;
    public bool isBoss;
    public TextMesh scoreUp;

    /// <summary>
    /// NextPlaneGoinDown calls GoDown on this reference without checking it for null.
    /// </summary>
    public Submarine nextPlane;

    public bool allowLoopingV = true;
    public bool allowLoopingH = true;
    public bool allowVerticalMovement = true;

    /// <summary>
    /// Degrees per call of UpdateGoDownUp; the step is not multiplied by Time.deltaTime.
    /// </summary>
    private float angleToGoingUpDown = 0.1f;

    private bool allowChangeDir;
    private Transform thisTransform;
    /// <summary>
    /// Original x scale, cached so SetMirror can set it or its negative without flipping twice.
    /// </summary>
    private float prevScaleX;
    private bool isAlive;
    private float submarineHalfHeight, submarineHalfWidth;
    /// <summary>
    /// Hits left. Counts down from endured and is clamped to 0 on death.
    /// </summary>
    private float currentEndured;
    private int sinkRotation;
    private bool onHLooping, onVLooping;
    private float speedHLooping, speedVLooping;
    private float speedGoingUpDown;
    private bool loopingLastStep;
    private bool isGoingDown, isGoingUp;
    private SquadronManager squadron;
    /// <summary>
    /// Start height. LaunchGoUpDown compares the current height against it to pick a direction.
    /// </summary>
    private float initialY;
    public virtual void Start()
    {
        if (isBoss)
        {
            // The boss bar starts full (1) and ReceivingImpact lowers it as currentEndured /
            // endured.
            endured += (GameManager.currentLevel / 50);
            currentEndured = endured;
            GraphicsInterface.bossHealth = 1;
        }
        else
        {
            currentEndured = endured;
        }

        allowChangeDir = false;
        isAlive = true;
        // Every later method reads thisTransform, so it is null until Start has run.
        thisTransform = transform;

        prevScaleX = thisTransform.localScale.x;
        submarineHalfHeight = 2;
        submarineHalfWidth = 2;

        // Random.Range on integers returns 0 to 9, so six of the ten values give -4 and four give
        // 4.
        sinkRotation = Random.Range(0, 10) <= 5 ? -4 : 4;

        currentSpeed += GameManager.currentLevel / 100;

        onHLooping = false;
        onVLooping = false;
        speedHLooping = 400;
        speedVLooping = 70;
        speedGoingUpDown = 10;
        loopingLastStep = false;

        isGoingDown = false;
        isGoingUp = false;

        // The squadron is only looked up on a parent; without one it stays null and every call to
        // it is guarded.
        if (transform.parent != null)
            squadron = (SquadronManager)transform.parent.GetComponent(typeof(SquadronManager));

        initialY = transform.position.y;
    }

    /// <summary>
    /// Alive submarines move only while play runs and the player ship lives. Dead ones keep
    /// drifting and sinking in every state, so a wreck finishes falling even when play is paused or
    /// over.
    /// </summary>
    public virtual void Update()
    {

        if (Simulator.SHIP_ALIVE && Simulator.state == Simulator.STATE_PLAYING)
        {

            if (isAlive)
            {
                // Translate works in local space. After CheckChangeDirection sets the yaw to 180,
                // local right points to world left, so the speed stays positive in both
                // directions.
                thisTransform.Translate(Vector3.right * currentSpeed * Time.deltaTime);
                CheckChangeDirection();

                // Runs every frame the flag stays set, taking one hit per frame: a submarine with
                // endured 3 dies on the third frame.
                if (Simulator.bigBomb)
                    ReceivingImpact(transform.position.x);

            }
            else
            {
                if (currentDirection == GameManager.DIRECTION_LEFT)
                {
                    // Moves the world position directly instead of calling Translate, so the
                    // tumbling from RotationWhenNotAlive does not bend the drift. It moves at half
                    // speed.
                    thisTransform.position = new Vector3(thisTransform.position.x - (currentSpeed / 2) * Time.deltaTime, thisTransform.position.y, 0);
                }
                else if (currentDirection == GameManager.DIRECTION_RIGHT)
                {
                    thisTransform.position = new Vector3(thisTransform.position.x + (currentSpeed / 2) * Time.deltaTime, thisTransform.position.y, 0);
                }

                RotationWhenNotAlive();

            }

        }
        else if (!isAlive)
        {
            if (currentDirection == GameManager.DIRECTION_LEFT)
            {
                thisTransform.position = new Vector3(thisTransform.position.x - (currentSpeed / 2) * Time.deltaTime, thisTransform.position.y, 0);
            }
            else if (currentDirection == GameManager.DIRECTION_RIGHT)
            {
                thisTransform.position = new Vector3(thisTransform.position.x + (currentSpeed / 2) * Time.deltaTime, thisTransform.position.y, 0);
            }

            RotationWhenNotAlive();
        }

        // THIS IS USED TO REALLOCATE Z POSITION !!!
        thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, 0);
    }

    /// <summary>
    /// With sinkSpeed 2 it falls 2 units per second and pitches 60 degrees per second around x,
    /// plus a fixed 10 degrees per second roll.
    /// </summary>
    public virtual void RotationWhenNotAlive()
    {
        thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y - sinkSpeed * Time.deltaTime, thisTransform.position.z);
        thisTransform.Rotate(Vector3.left * Time.deltaTime * 30 * sinkSpeed);
        thisTransform.Rotate(-Vector3.forward * Time.deltaTime * 10);
    }

    /// <summary>
    /// Steps the horizontal loop once per call. Unity reports x between 0 and 360, so passing 180
    /// arms the last step, and the wrap back below 200 ends the loop and starts Stabilize with no
    /// wait.
    /// </summary>
    public virtual void UpdateLooping()
    {
        if (onHLooping)
        {
            transform.Rotate(Vector3.right * Time.deltaTime * speedHLooping);

            if (loopingLastStep)
            {
                if (transform.localEulerAngles.x < 200)
                {
                    StartCoroutine("Stabilize", 0);

                    onHLooping = false;
                    loopingLastStep = false;
                }
            }

            if (transform.localEulerAngles.x > 180)
            {
                loopingLastStep = true;
            }
        }
    }

    /// <summary>
    /// Tilts around z by a fixed angle on each call while a going-down or going-up flag is set.
    /// </summary>
    public virtual void UpdateGoDownUp()
    {
        if (isGoingDown)
        {
            transform.Rotate(Vector3.forward * -angleToGoingUpDown);
        }
        else if (isGoingUp)
        {
            transform.Rotate(Vector3.forward * angleToGoingUpDown);
        }
    }

    /// <summary>
    /// Runs every frame, so while the submarine stays past a bound it keeps resetting the yaw. It
    /// also keeps calling AllowTricks as long as its height is inside the vertical bounds.
    /// </summary>
    public virtual void CheckChangeDirection()
    {

        if (thisTransform.position.x > Simulator.BOUND_RIGHT)
        {
            currentDirection = GameManager.DIRECTION_LEFT;
            Vector3 tmp = transform.localEulerAngles;
            tmp.y = 180;
            transform.localEulerAngles = tmp;

            if (squadron != null && IsOnBounds())
                squadron.AllowTricks();
        }
        else if (thisTransform.position.x < Simulator.BOUND_LEFT)
        {
            currentDirection = GameManager.DIRECTION_RIGHT;
            Vector3 tmp = transform.localEulerAngles;
            tmp.y = 0;
            transform.localEulerAngles = tmp;

            if (squadron != null && IsOnBounds())
                squadron.AllowTricks();
        }

    }

    /// <summary>
    /// Both comparisons are strict, so a submarine exactly on the top or bottom bound counts as
    /// outside.
    /// </summary>
    public virtual bool IsOnBounds()
    {
        return (thisTransform.position.y < Simulator.BOUND_TOP) && (thisTransform.position.y > Simulator.BOUND_BOTTOM);
    }

    /// <summary>
    /// Flips facing by scale instead of rotation: left restores the original x scale and right
    /// negates it.
    /// </summary>
    public virtual void SetMirror()
    {

        if (currentDirection == GameManager.DIRECTION_LEFT)
        {
            Vector3 scale = thisTransform.localScale;
            scale.x = prevScaleX;
            thisTransform.localScale = scale;
        }
        else if (currentDirection == GameManager.DIRECTION_RIGHT)
        {
            Vector3 scale = thisTransform.localScale;
            scale.x = -prevScaleX;
            thisTransform.localScale = scale;
        }

    }

    public virtual void SetDirection()
    {
        // A submarine at exactly x = 0 is set to face right.
        if (thisTransform.position.x > 0)
            currentDirection = GameManager.DIRECTION_LEFT;
        else
            currentDirection = GameManager.DIRECTION_RIGHT;
    }

    /// <summary>
    /// Unity calls these when any renderer on the object enters or leaves a camera's view.
    /// </summary>
    public virtual void OnBecameVisible()
    {
        allowChangeDir = true;
    }

    public virtual void OnBecameInvisible()
    {
        if (allowChangeDir)
            allowChangeDir = false;
    }

    public virtual bool IsAlive()
    {
        return isAlive;
    }

    /// <summary>
    /// For a boss with endured 10: the first hit leaves 9, adds SCORE_BOSS * SCORE_BONUS and shows
    /// smoke because 9 equals endured - 1. Later hits smoke at 6 and 3. The tenth hit kills it and
    /// adds 4 * SCORE_BOSS. A plain submarine with endured 1 dies on its first hit.
    /// </summary>
    public virtual void ReceivingImpact(float locationX)
    {

        if (isAlive)
        {

            // The impact point uses the caller's x, a random y within the half height (2) of the
            // centre, and z = -1.
            Vector3 posImpact = new Vector3(locationX, transform.position.y + Random.Range(-submarineHalfHeight, submarineHalfHeight), -1);
            int point = 0;

            currentEndured -= 1;

            // IF BOSS
            if (isBoss && currentEndured > 0)
            {
                Simulator.desireScore += Simulator.SCORE_BOSS * Simulator.SCORE_BONUS;
                point = Simulator.SCORE_BOSS;
                // Both operands are float, so the bar gets a fraction, for example 9 / 10 = 0.9.
                GraphicsInterface.bossHealth = currentEndured / endured;
            }

            // IF SHIP DEAD
            if (currentEndured <= 0)
            {
                // The clamp keeps a boss bar and the counter from going negative after extra hits
                // in one frame.
                currentEndured = 0;
                isAlive = false;

                Simulator.SUBMARINES_DEFEATED++;
                Simulator.SUBMARINES_ACTIVES--;

                if (isBoss)
                {
                    Simulator.desireScore += 4 * Simulator.SCORE_BOSS;
                    GraphicsInterface.bossHealth = 0;
                    point = 4 * Simulator.SCORE_BOSS;
                }
                else
                {                    
                    Simulator.desireScore += Simulator.SCORE_SUBMARINE;
                    point = Simulator.SCORE_SUBMARINE;
                }

                Instantiate(effectExplosion, posImpact, transform.rotation);

                if (squadron != null)
                    squadron.PlaneShotDown(this);

                // STOP LOOPING IF IT'S IN PROCESS
                StopAllCoroutines();

            }else if (currentEndured == endured - 1 || currentEndured % 3 == 0)
            {
                GameObject e = (GameObject)Instantiate(effectSmoke, posImpact, transform.rotation);
                // Parented so the smoke follows the submarine.
                e.transform.parent = transform;
            }

        }

    }

    public virtual void DestroyObject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Applies to living and dead submarines alike. CancelInvoke drops a pending GoUp before the
    /// object is destroyed.
    /// </summary>
    public virtual void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "surface")
        {
            Instantiate(effectExplosionWater, transform.position, transform.rotation);
            
            EffectManager.PlaySound(SoundsLibrary.EXPLOSION_WATER_SURFACE);

            CancelInvoke();
            DestroyObject();
        }
    }

    /// <summary>
    /// Resets pitch and roll along with the yaw.
    /// </summary>
    public virtual void GoRight()
    {
        transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    public virtual void GoLeft()
    {
        transform.localEulerAngles = new Vector3(0, 180, 0);
    }

    /// <summary>
    /// Sets the flag that UpdateGoDownUp reads and schedules GoUp for 10 seconds later. GoUp then
    /// waits 3 more seconds in Stabilize before the flags clear.
    /// </summary>
    public virtual void GoDown()
    {
        if (this != null && !isGoingDown)
        {
            isGoingUp = false;
            isGoingDown = true;
            Invoke("GoUp", 10);
        }
    }

    public virtual void GoUp()
    {
        if (this != null && !isGoingUp)
        {
            isGoingDown = false;
            isGoingUp = true;
            StartCoroutine("Stabilize", 3);
        }
    }

    /// <summary>
    /// After the wait it clears every manoeuvre flag. Then, once per frame and not scaled by time,
    /// it moves x and z 5 degrees toward 0 and y toward the facing yaw, snapping an axis to its
    /// target once it is within 11 degrees. With x at -23 the steps are -18, -13, -8 and then 0.
    /// </summary>
    public virtual IEnumerator Stabilize(float waitTime)
    {
        // A submarine that is already dead gets no stabilising at all.
        if (isAlive)
        {
            yield return new WaitForSeconds(waitTime);

            if (this != null)
            {
                isGoingDown = false;
                onHLooping = false;
                onVLooping = false;
                isGoingUp = false;

                float desireY = 0;

                if (currentDirection == GameManager.DIRECTION_RIGHT)
                    desireY = 0;
                else if (currentDirection == GameManager.DIRECTION_LEFT)
                    desireY = 180;

                // X and Z are read in -180..180 and Y within 180 of its target, so each axis
                // turns the short way.
                float currentX = Math.GetAngleToPosAndNeg(transform.localEulerAngles.x);
                float currentY = transform.localEulerAngles.y;
                float currentZ = Math.GetAngleToPosAndNeg(transform.localEulerAngles.z);
                // Facing left (target 180), a yaw of 10 stays 10 and climbs; facing right (target
                // 0), a yaw of 350 becomes -10 and snaps to 0.
                if (currentY - desireY > 180)
                    currentY -= 360;

                float minDist = 11;
                float speed = 5;

                for (; ; )
                {

                    if (isAlive)
                    {
                        // X
                        if (currentX != 0)
                            if (Mathf.Abs(currentX) < minDist)
                                currentX = 0;
                            else if (currentX > 0)
                                currentX -= speed;
                            else if (currentX < 0)
                                currentX += speed;

                        // Y
                        if (currentY != desireY)
                            if (Mathf.Abs(currentY - desireY) < minDist)
                                currentY = desireY;
                            else if (currentY > desireY)
                                currentY -= speed;
                            else if (currentY < desireY)
                                currentY += speed;

                        // Z
                        if (currentZ != 0)
                            if (Mathf.Abs(currentZ) < minDist)
                                currentZ = 0;
                            else if (currentZ > 0)
                                currentZ -= speed;
                            else if (currentZ < 0)
                                currentZ += speed;

                        transform.localEulerAngles = new Vector3(currentX, currentY, currentZ);

                        yield return null;
                    }

                    // The loop ends once all three axes have reached their targets.
                    if (currentX == 0 && currentY == desireY && currentZ == 0)
                    {
                        break;
                    }

                }

            }

        }
    }

    /// <summary>
    /// Passes a descent on to the next submarine in the chain.
    /// </summary>
    public virtual void NextPlaneGoinDown()
    {
        if (this != null)
            nextPlane.GoDown();
    }

    /// <summary>
    /// Does nothing if play is not running, the loop is disabled, the submarine is dead or a loop
    /// is already running. It turns around x at 400 degrees per second, about 0.9 seconds per full
    /// turn. The reported angle passing 180 and then wrapping below 180 ends it, and the z position
    /// and x angle are reset to 0.
    /// </summary>
    public virtual IEnumerator LaunchHLooping()
    {
        if (Simulator.state == Simulator.STATE_PLAYING && allowLoopingH && this != null && isAlive && !onHLooping)
        {
            onHLooping = true;

            for (; ; )
            {
                if (this != null && gameObject != null)
                {
                    transform.Rotate(Vector3.right * Time.deltaTime * speedHLooping);

                    if (loopingLastStep)
                    {
                        if (transform.localEulerAngles.x < 180)
                        {
                            onHLooping = false;
                            loopingLastStep = false;

                            // RESET POSITION AFTER LOOPING

                            Vector3 resetPosition = transform.position;
                            resetPosition.z = 0;
                            transform.position = resetPosition;

                            Vector3 resetRotation = transform.localEulerAngles;
                            resetRotation.x = 0;
                            transform.localEulerAngles = resetRotation;

                        }
                    }

                    if (transform.localEulerAngles.x > 180)
                    {
                        loopingLastStep = true;
                    }


                    // The stop check comes after the yield, so the resetting frame is still drawn
                    // before the coroutine exits.
                    yield return null;
                }
                else
                    yield break;

                if (!onHLooping)
                {
                    break;
                }

            }

            yield break;
        }
    }

    /// <summary>
    /// Rolls through world z at 70 degrees per second from 0, so a full loop takes about 5.1
    /// seconds. Past 360 it sets z to 0 and puts the height back to the y it had when the loop
    /// began.
    /// </summary>
    public virtual IEnumerator LaunchVLooping()
    {
        if ( Simulator.state == Simulator.STATE_PLAYING && allowLoopingV && this != null && isAlive && !onVLooping)
        {
            onVLooping = true;
            float currentZAngle = 0;
            float prevY = transform.position.y;

            for (; ; )
            {
                if (this != null && gameObject != null)
                {
                    // World eulerAngles are used here, unlike the local angles in LaunchHLooping.
                    Vector3 newAngles = transform.eulerAngles;

                    currentZAngle += speedVLooping * Time.deltaTime;
                    newAngles.z = currentZAngle;

                    if (newAngles.z > 360)
                    {
                        newAngles.z = 0;
                        onVLooping = false;

                        // RESET POSITION AFTER LOOPING

                        Vector3 resetPosition = transform.position;
                        resetPosition.z = 0;
                        resetPosition.y = prevY;                                        // RESET Y TOO
                        transform.position = resetPosition;

                    }

                    transform.eulerAngles = newAngles;

                    yield return null;
                }
                else
                    yield break;

                if (!onVLooping)
                {
                    break;
                }

            }

            yield break;
        }
    }

    /// <summary>
    /// At or above the start height it pitches down, and below it pitches up, so repeated calls
    /// swing the submarine around initialY. It does nothing while either pitch flag is set.
    /// </summary>
    public virtual void LaunchGoUpDown()
    {
        if (isAlive && !isGoingDown && !isGoingUp)
        {
            float y = transform.position.y;

            if (y == initialY)
                StartCoroutine(LaunchGoDown());
            else if (y < initialY)
                StartCoroutine(LaunchGoUp());
            else
                StartCoroutine(LaunchGoDown());
        }
    }

    /// <summary>
    /// Sets z from 0 upward at 10 degrees per second, overwriting any earlier roll. After passing
    /// 30, about 3 seconds, it clears the flag and hands off to StabilizeZ.
    /// </summary>
    public virtual IEnumerator LaunchGoUp()
    {
        if (allowVerticalMovement && isAlive)
        {
            isGoingUp = true;
            float currentZAngle = 0;

            for (; ; )
            {
                if (this != null && gameObject != null)
                {
                    Vector3 newAngles = transform.eulerAngles;

                    currentZAngle += speedGoingUpDown * Time.deltaTime;
                    newAngles.z = currentZAngle;

                    if (newAngles.z > 30)
                    {
                        isGoingUp = false;
                        StartCoroutine(StabilizeZ());
                    }

                    transform.eulerAngles = newAngles;

                    yield return null;
                }
                else
                    yield break;

                if (!isGoingUp)
                {
                    break;
                }

            }

            yield break;
        }
    }

    /// <summary>
    /// Mirrors LaunchGoUp. The -30 test reads the local float, not the transform, which reports the
    /// angle as 330 once assigned.
    /// </summary>
    public virtual IEnumerator LaunchGoDown()
    {
        if (allowVerticalMovement && isAlive)
        {
            isGoingDown = true;
            float currentZAngle = 0;

            for (; ; )
            {
                if (this != null && gameObject != null)
                {
                    Vector3 newAngles = transform.eulerAngles;

                    currentZAngle -= speedGoingUpDown * Time.deltaTime;
                    newAngles.z = currentZAngle;

                    if (newAngles.z < -30)
                    {
                        isGoingDown = false;
                        StartCoroutine(StabilizeZ());
                    }

                    transform.eulerAngles = newAngles;

                    yield return null;
                }
                else
                    yield break;

                if (!isGoingDown)
                {
                    break;
                }

            }

            yield break;
        }
    }

    public virtual bool IsOnHLooping()
    {
        return onHLooping;
    }

    public virtual bool IsGoingDown()
    {
        return isGoingDown;
    }

    /// <summary>
    /// Reads z as Unity's value between 0 and 360 and turns the short way at 20 degrees per second,
    /// snapping within 11 degrees. After LaunchGoDown, z reads 330: 360 - 330 is below 330, so it
    /// rises to 360 and wraps to 0 in about 1.5 seconds. After LaunchGoUp, z near 30 falls and
    /// snaps to 0 in about a second.
    /// </summary>
    public virtual IEnumerator StabilizeZ()
    {
        if (isAlive && this != null)
        {
            float currentX = transform.localEulerAngles.x;
            float currentY = transform.localEulerAngles.y;
            float currentZ = transform.localEulerAngles.z;

            float minDist = 11;
            float speed = 20;

            for (; ; )
            {
                if (this != null && gameObject != null)
                {

                    if (isAlive)
                    {
                        // Z
                        if (currentZ != 0)
                            if (Mathf.Abs(currentZ) < minDist)
                                currentZ = 0;
                            else if (currentZ > 0)
                                if (360 - currentZ < currentZ)
                                {
                                    currentZ += speed * Time.deltaTime;
                                    if (currentZ >= 360)
                                        currentZ = 0;
                                }
                                else
                                {
                                    currentZ -= speed * Time.deltaTime;
                                    if (currentZ < 0)
                                        currentZ = 0;
                                }
                            else if (currentZ < 0)
                            {
                                currentZ += speed * Time.deltaTime;
                                if (currentZ > 0)
                                    currentZ = 0;
                            }

                        transform.localEulerAngles = new Vector3(currentX, currentY, currentZ);

                        yield return null;
                    }
                }
                else
                    yield break;

                // The loop ends only once z has reached 0 through a snap or a wrap.
                if (currentZ == 0)
                {
                    break;
                }

            }
            yield break;
        }
    }

}
