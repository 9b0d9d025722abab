/*
 * Turns touches on the player into an aim-and-throw gesture and draws the predicted path as a row
 * of dots. Each frame Update drops touches over UI or when UIManager disallows control or play. It
 * then uses isTarget as the aiming state: a touch that hits the collider named "Player" starts
 * charging, dragging moves the aim point second, and release starts the SpwanWeapon coroutine when
 * the drag and angle qualify. Touches that miss set AiGenerate's isMoving flag instead. After
 * input, if the held weapon is active, angle, a, b and space are derived from first and second,
 * and the pooled dots are laid out as a straight line or a gravity arc. Spine callbacks hooked in
 * Start lock or unlock control and return the player to idle after a throw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine;
using Spine.Unity;

public class ParabolaRay : MonoBehaviour
{

    /// <summary>
    /// Divisor for angle when b is set inside the in-range angle branch; b is then recomputed from
    /// the vertical drag.
    /// </summary>
    public float test;
    /// <summary>
    /// Held weapon objects indexed by UIManager.init.currentWeapon; only the active one gets
    /// rotated to the aim angle and gates the dot layout.
    /// </summary>
    public GameObject[] weapon;
    /// <summary>
    /// Same index as weapon; one instance per shot is created in SpwanWeapon.
    /// </summary>
    public GameObject[] weaponPrefabs;

    /// <summary>
    /// Parent of every dot; activating or deactivating it shows or hides the whole trajectory.
    /// </summary>
    public GameObject parabolaRayDot;

    /// <summary>
    /// Lower clamp for a; the upper clamp is a fixed 16.
    /// </summary>
    public float minA = -1f;
    /// <summary>
    /// Drag length times 5, clamped to [minA, 16]; scales launch speed for arc weapons and is
    /// copied into each thrown Weapon.
    /// </summary>
    public float a;

    public float c;
    float k;

    /// <summary>
    /// Lower clamp for b; the upper clamp is 2.3.
    /// </summary>
    public float minB = -0.35f;
    public float b;

    /// <summary>
    /// Dot count: Start creates this many and Update indexes points up to it, so it must not grow
    /// after Start. It also sets the fade step.
    /// </summary>
    public int density;


    /// <summary>
    /// True from a touch that begins on "Player" until that touch ends or is cancelled.
    /// </summary>
    [Range(0, 90)]
    bool isTarget;

    /// <summary>
    /// LocusType of the current weapon: 1 draws a straight line, any other value a gravity arc;
    /// captured per throw by SpwanWeapon.
    /// </summary>
    int type;
    /// <summary>
    /// Dot prefab cloned density times under parabolaRayDot.
    /// </summary>
    public GameObject sphere;

    private Vector2 prevPoint;
    /// <summary>
    /// Dot pool filled once in Start and repositioned every aiming frame.
    /// </summary>
    List<GameObject> points = new List<GameObject>();
    /// <summary>
    /// Instance set in Awake for access by other scripts.
    /// </summary>
    public static ParabolaRay init;
    /// <summary>
    /// Anchor of the drag; its position is read into first every frame.
    /// </summary>
    public Transform rayPointCenter;

    /// <summary>
    /// first is the anchor and second the touch point in world space; angle points from second to
    /// first, so dragging away from the anchor aims the other way. second is zeroed on release.
    /// </summary>
    Vector2 first;
    Vector2 second;
    /// <summary>
    /// Degrees, from atan2. A release throws only when it lies in [-45, 89]; values just outside
    /// that are clamped onto the bounds so they still throw.
    /// </summary>
    float angle;

    /// <summary>
    /// Launch velocity from the last dot layout; SpwanWeapon copies it at the start of a throw.
    /// </summary>
    Vector2 velocity;
    public float power;
    /// <summary>
    /// Base dot time step; with the default 5, space = 5 - b/100 is about 4.99 and clamps to 0.03.
    /// </summary>
    public float spaceStandard = 5f;
    /// <summary>
    /// Time step between dots, kept in [0.025, 0.03] by the clamp in Update.
    /// </summary>
    float space = 5f;
    private float weaponRotation;
    private int spawnCount = 0;
    /// <summary>
    /// Publishes the instance early so Start of other scripts can reach ParabolaRay.init.
    /// </summary>
    void Awake()
    {
        init = this;
    }
    /// <summary>
    /// Needs Player.init, which Player sets in its Awake; Unity runs Awake before Start, so it is
    /// set when this runs.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < density; i++)
        {
            points.Add(Instantiate(sphere, parabolaRayDot.transform));
        }
        // Lets the two-finger branch in Update see a second touch.
        Input.multiTouchEnabled = true;
        prevPoint = transform.position;
        // Dots stay hidden until an aiming drag is longer than one unit.
        parabolaRayDot.SetActive(false);
        // START events from the player's Spine animation lock or unlock control through
        // State_Event.
        Player.init.skeletonAnimation.state.Event += State_Event;
        // Each completed animation goes to WeaponShow, which returns to idle after the throw
        // animation.
        Player.init.skeletonAnimation.state.Complete += WeaponShow;
    }
    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame because the anchor may move; both the release test and the dot
        // layout read it.
        first = rayPointCenter.position;
        // The UI check uses the first touch's fingerId on iPhone or whenever a touch exists; with
        // no touch on iPhone no UI check runs, and other platforms check the mouse pointer.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Input.touchCount > 0)
        {
            if (Input.touchCount > 0)
            {
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return;
                }
            }
        }
        else
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
        }
        if (UIManager.init.isControl == false || UIManager.init.isPlay == false)
        {
            return;
        }
        // With no touch this block is skipped, and the path below is still drawn from the last
        // first and second.
        if (Input.touchCount > 0)
        {      
            if (Input.touches.Length == 1)//Touch.
            {
                Touch touch = Input.touches[0];
                // A zero-direction 2D raycast returns the collider under the finger, if any.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero); //坐标~
                // A miss while not aiming is a movement touch: Moved or Stationary hides the dots
                // and sets isMoving, any other phase clears it.
                if (hit.collider == null && isTarget == false)
                {
                    if (hit.collider != null && hit.collider.name == "Player")
                    {
                        return;
                    }
                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {                           
                        parabolaRayDot.SetActive(false); //关闭轨迹显示
                        AiGenerate.aiGenerate.isMoving = true;
                        return;
                    }
                    AiGenerate.aiGenerate.isMoving = false;
                    return;
                }
                if (hit.collider != null && isTarget == false)
                {
                    // A hit on the collider named "Player" begins charging; a hit on any other
                    // collider is handled like a miss.
                    if (hit.collider.name == "Player")//点中武器台开始蓄力
                    {
                        if (AiGenerate.aiGenerate.isMoving == true)
                        {
                            AiGenerate.aiGenerate.isMoving = false;
                        }
                        // A limit of 0 means no throws are left, so localized tip 9 is shown and
                        // nothing starts; -1 is treated as unlimited at the release step.
                        if (CurrentLevel.init.weaponLimit[UIManager.init.selected] == 0)
                        {
                            string tips = LanguageManger._LanguageManger.Localization(9);
                            UIManager.init.Tips(tips);
                            return;
                        }
                        // Only Began starts aiming, so a drag that slides onto the player does not
                        // start it. This frame then falls through into the isTarget block below
                        // with the same Began touch.
                        if (touch.phase == TouchPhase.Began)
                        {
                            type = ReadProp.init.Prop[UIManager.init.currentWeapon].LocusType;
                            second = Camera.main.ScreenToWorldPoint(touch.position);
                            Player.init.ChangeAnimator(1, false, "xuli");
                            isTarget = true;
                            Player.init.yindao.SetActive(false);
                        }
                    }
                    else
                    {
                        if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                        {
                            parabolaRayDot.SetActive(false); //关闭轨迹显示
                            AiGenerate.aiGenerate.isMoving = true;
                            return;
                        }
                        AiGenerate.aiGenerate.isMoving = false;
                        return;
                    }
                }
                // Aiming with one finger. The phase decides whether to refresh the aim, keep
                // dragging or release.
                if (isTarget == true)
                {
                    if (AiGenerate.aiGenerate.isMoving == true)
                    {
                        AiGenerate.aiGenerate.isMoving = false;
                    }
                    if (CurrentLevel.init.weaponLimit[UIManager.init.selected] == 0)
                    {
                        string tips = LanguageManger._LanguageManger.Localization(9);
                        UIManager.init.Tips(tips);
                        return;
                    }
                    //点中Player,touch.phase包含Began
                    if (touch.phase == TouchPhase.Began)
                    {
                        type = ReadProp.init.Prop[UIManager.init.currentWeapon].LocusType;
                        second = Camera.main.ScreenToWorldPoint(touch.position);
                        Player.init.ChangeAnimator(1, false, "xuli");
                    }
                    //点中Player,touch.phase包含Moved/Stationary
                    else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        if (Player.init.skeletonAnimation.AnimationName != "xuli")
                        {
                            Player.init.ChangeAnimator(1, false, "xuli");
                        }
                        weapon[UIManager.init.currentWeapon].SetActive(true);
                        if (Vector2.Distance(first, second) > 1f)
                        {
                            parabolaRayDot.SetActive(true); //开启轨迹显示
                        }
                        else
                        {
                            parabolaRayDot.SetActive(false); //关闭轨迹显示
                            weapon[UIManager.init.currentWeapon].transform.rotation = Quaternion.Euler(0, 0, 0);
                        }
                        isTarget = true;
                        Player.init.yindao.SetActive(false);
                        second = Camera.main.ScreenToWorldPoint(touch.position);
                        type = ReadProp.init.Prop[UIManager.init.currentWeapon].LocusType;
                        // Moves this object's parent onto WeaponPoint every drag frame; the dots
                        // are also laid out from WeaponPoint.
                        transform.parent.transform.position = GameObject.Find("WeaponPoint").transform.position;
                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {

                        isTarget = false;
                        AiGenerate.aiGenerate.isMoving = false;
                        if (Vector2.Distance(first, second) > 1f && angle <= 89 && angle >= -45f)
                        {
                            // AtkFrequency above 1 fires that many shots; 1, 0 or negative fires
                            // one.
                            if (ReadProp.init.Prop[UIManager.init.currentWeapon].AtkFrequency > 1)
                            {
                                StartCoroutine(SpwanWeapon(ReadProp.init.Prop[UIManager.init.currentWeapon].AtkFrequency, GameObject.Find("WeaponOBJ").transform, transform, weapon[UIManager.init.currentWeapon].transform.position, weapon[UIManager.init.currentWeapon].transform.rotation));
                            }
                            else
                            {
                                StartCoroutine(SpwanWeapon(1, GameObject.Find("WeaponOBJ").transform, transform, weapon[UIManager.init.currentWeapon].transform.position, weapon[UIManager.init.currentWeapon].transform.rotation));
                            }
                            // -1 marks an unlimited weapon and is never decremented; other values
                            // drop by one and the UI count is updated.
                            if (CurrentLevel.init.weaponLimit[UIManager.init.selected] != -1)
                            {
                                CurrentLevel.init.weaponLimit[UIManager.init.selected] -= 1;
                                print(UIManager.init.selected);
                                UIManager.init.ModifyWeaponLimit(CurrentLevel.init.weaponLimit[UIManager.init.selected]);
                            }

                        }
                        else
                        {
                            // A rejected release (short drag or angle out of range) goes back to
                            // the looping idle animation without firing.
                            Player.init.ChangeAnimator(1, true, "daiji");
                        }
                        parabolaRayDot.SetActive(false); //关闭轨迹显示
                        second = Vector2.zero;
                    }
                }
            }
            else
            {
                // With two or more touches, aiming follows only the first touch. This mirrors the
                // single-touch branch except that it does not restore the charge animation.
                if (isTarget)
                {
                    Touch touch = Input.touches[0];
                    if (AiGenerate.aiGenerate.isMoving == true)
                    {
                        AiGenerate.aiGenerate.isMoving = false;
                    }
                    if (CurrentLevel.init.weaponLimit[UIManager.init.selected] == 0)
                    {
                        string tips = LanguageManger._LanguageManger.Localization(9);
                        UIManager.init.Tips(tips);
                        return;
                    }
                    //点中Player,touch.phase包含Began
                    if (touch.phase == TouchPhase.Began)
                    {
                        type = ReadProp.init.Prop[UIManager.init.currentWeapon].LocusType;
                        second = Camera.main.ScreenToWorldPoint(touch.position);
                        Player.init.ChangeAnimator(1, false, "xuli");
                    }
                    //点中Player,touch.phase包含Moved/Stationary
                    else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        weapon[UIManager.init.currentWeapon].SetActive(true);
                        if (Vector2.Distance(first, second) > 1f)
                        {
                            parabolaRayDot.SetActive(true); //开启轨迹显示
                        }
                        else
                        {
                            parabolaRayDot.SetActive(false); //关闭轨迹显示
                            weapon[UIManager.init.currentWeapon].transform.rotation = Quaternion.Euler(0, 0, 0);
                        }

                        isTarget = true;
                        Player.init.yindao.SetActive(false);
                        second = Camera.main.ScreenToWorldPoint(touch.position);
                        type = ReadProp.init.Prop[UIManager.init.currentWeapon].LocusType;
                        transform.parent.transform.position = GameObject.Find("WeaponPoint").transform.position;
                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        isTarget = false;
                        AiGenerate.aiGenerate.isMoving = false;
                        if (Vector2.Distance(first, second) > 1f && angle <= 89 && angle >= -45f)
                        {
                            if (ReadProp.init.Prop[UIManager.init.currentWeapon].AtkFrequency > 1)
                            {
                                StartCoroutine(SpwanWeapon(ReadProp.init.Prop[UIManager.init.currentWeapon].AtkFrequency, GameObject.Find("WeaponOBJ").transform, transform, weapon[UIManager.init.currentWeapon].transform.position, weapon[UIManager.init.currentWeapon].transform.rotation));
                            }
                            else
                            {
                                StartCoroutine(SpwanWeapon(1, GameObject.Find("WeaponOBJ").transform, transform, weapon[UIManager.init.currentWeapon].transform.position, weapon[UIManager.init.currentWeapon].transform.rotation));
                            }
                            if (CurrentLevel.init.weaponLimit[UIManager.init.selected] != -1)
                            {
                                CurrentLevel.init.weaponLimit[UIManager.init.selected] -= 1;
                                print(UIManager.init.selected);
                                UIManager.init.ModifyWeaponLimit(CurrentLevel.init.weaponLimit[UIManager.init.selected]);
                            }

                        }
                        else
                        {
                            Player.init.ChangeAnimator(1, true, "daiji");
                        }
                        parabolaRayDot.SetActive(false); //关闭轨迹显示
                        second = Vector2.zero;
                    }
                }
                else//非瞄准状态
                {
                    // Not aiming with two or more touches: both the first and second touch are
                    // raycast.
                    Touch touch = Input.touches[0];
                    Touch touch2 = Input.touches[1];
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
                    RaycastHit2D hit2 = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch2.position), Vector2.zero);
                    // Both touches missed, so they are movement touches: any Moved or Stationary
                    // phase sets isMoving.
                    if (hit.collider == null && hit2.collider == null)
                    {
                        if (hit.collider != null || hit2.collider != null)
                        {
                            if (hit.collider.name == "Player")
                            {
                                return;
                            }
                            if (hit2.collider.name == "Player")
                            {
                                return;
                            }
                        }
                        if (touch2.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Stationary ||
                        touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                        {

                            parabolaRayDot.SetActive(false); //关闭轨迹显示
                            AiGenerate.aiGenerate.isMoving = true;
                            return;
                        }
                        AiGenerate.aiGenerate.isMoving = false;
                        return;
                    }
                    if (hit.collider != null || hit2.collider != null)
                    {
                        // Only the second touch can start charging here, and unlike the
                        // single-touch case Began, Moved or Stationary all qualify. A hit by the
                        // first touch alone falls into the else branch as movement.
                        if (hit2.collider != null && hit2.collider.name == "Player")//点中武器台开始蓄力
                        {

                            if (AiGenerate.aiGenerate.isMoving == true)
                            {
                                AiGenerate.aiGenerate.isMoving = false;
                            }
                            if (CurrentLevel.init.weaponLimit[UIManager.init.selected] == 0)
                            {
                                string tips = LanguageManger._LanguageManger.Localization(9);
                                UIManager.init.Tips(tips);
                                return;
                            }
                            if (touch2.phase == TouchPhase.Began || touch2.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Stationary)
                            {

                                type = ReadProp.init.Prop[UIManager.init.currentWeapon].LocusType;
                                second = Camera.main.ScreenToWorldPoint(touch2.position);
                                Player.init.ChangeAnimator(1, false, "xuli");
                                isTarget = true;
                                Player.init.yindao.SetActive(false);
                            }
                        }
                        else
                        {
                            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary ||
                               touch2.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Stationary)
                            {
                                parabolaRayDot.SetActive(false); //关闭轨迹显示
                                AiGenerate.aiGenerate.isMoving = true;
                                return;
                            }
                            AiGenerate.aiGenerate.isMoving = false;
                            return;
                        }
                    }
                }
            }

        }

        // The path is drawn only while the held weapon is shown, which happens on an aiming drag
        // or a "js" animation event.
        if (weapon[UIManager.init.currentWeapon].activeSelf == false)
            return;
        // Angle of the vector from second to first; e.g. first (0,0) and second (-3,-3) give
        // atan2(3,3) = 45 degrees.
        angle = Mathf.Atan2(first.y - second.y, first.x - second.x) * 180 / Mathf.PI;
        // In range, the weapon follows the angle. 89 to 109 is held at 89 and -65 to -45 at -45.
        // Beyond those bands the dots are hidden, but they are still repositioned below.
        if (angle <= 89 && angle >= -45f)
        {
            b = angle / test;
            weapon[UIManager.init.currentWeapon].transform.rotation = Quaternion.Euler(0, 0, angle);
        }
        else if (angle > 89 && angle < 109)
        {
            angle = 89;
            weapon[UIManager.init.currentWeapon].transform.rotation = Quaternion.Euler(0, 0, angle);
        }
        else if (angle < -45 && angle > -65)
        {
            angle = -45f;
            weapon[UIManager.init.currentWeapon].transform.rotation = Quaternion.Euler(0, 0, angle);
        }
        else
        {
            parabolaRayDot.SetActive(false);
        }
        // Weapons whose icon name contains "Bomb" stay unrotated whatever the aim.
        if (ReadProp.init.Prop[UIManager.init.currentWeapon].Icon.Contains("Bomb"))
        {
            weapon[UIManager.init.currentWeapon].transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        // Vertical drag scaled down; a drag 150 units below the anchor gives 1.0, and 3 units
        // gives 0.02.
        b = ((first.y - second.y)) / 150f;

        // Drag 2 units gives 10; 4 units gives 20, which clamps to 16.
        a = Vector2.Distance(first, second) * 5;

        if (a > 16)
        {
            a = 16;
        }
        else if (a < minA)
        {
            a = minA;
        }

        if (b < minB)
        {
            b = minB;
        }
        else if (b > 2.3f)
        {
            b = 2.3f;
        }

        // At the maximum a, space keeps its previous value.
        if (a != 16)
        {
            space = spaceStandard - (b / 100);
        }

        // A value below 0.01 jumps to 0.025, not to the 0.01 bound; a value above 0.03 is capped.
        if (space < 0.01f)
        {
            space = 0.025f;
        }
        else if (space > 0.03f)
        {
            space = 0.03f;
        }

        // Straight path: fixed speed power*10 along the angle, with dot i at i*space seconds and
        // no gravity. With power 1, angle 0 and space 0.03, dot 5 sits 1.5 units right of
        // WeaponPoint.
        if (type == 1)
        {
            for (int i = 0; i < density; i++)
            {
                float Vo = power * 10;
                float vx = Vo * Mathf.Cos(angle * Mathf.Deg2Rad);
                float vy = Vo * Mathf.Sin(angle * Mathf.Deg2Rad);
                velocity = new Vector2(vx, vy);

                float positionX = vx * space * i;
                float positionY = vy * space * i;
                Vector2 vec = new Vector2(GameObject.Find("WeaponPoint").transform.position.x + positionX, GameObject.Find("WeaponPoint").transform.position.y + positionY);
                points[i].transform.position = vec;

                Color color = points[i].GetComponent<SpriteRenderer>().color;
                // Linear fade: with density 10, dot 0 has alpha 1 and dot 9 has alpha 0.1.
                color.a = 1 - i * (1f / density);//设置点渐变透明度
                points[i].GetComponent<SpriteRenderer>().color = color;
            }
        }
        else
        {
            // Arc: speed a*power, with y lowered by g*t²/2 where t = space*i. With a 10, power 1,
            // angle 45, space 0.03 and i 10 (t 0.3), x is about 2.12 and y about 2.12 - 0.44 =
            // 1.68 for gravity 9.81.
            for (int i = 0; i < density; i++)
            {
                float Vo = a * power;
                float vx = Vo * Mathf.Cos(angle * Mathf.Deg2Rad);
                float vy = Vo * Mathf.Sin(angle * Mathf.Deg2Rad);
                // Identical on every iteration, so the stored value is the launch velocity.
                velocity = new Vector2(vx, vy);

                float positionX = vx * space * i;
                float positionY = vy * space * i - Physics2D.gravity.magnitude * space * i * space * i / 2;
                Vector2 vec = new Vector2(GameObject.Find("WeaponPoint").transform.position.x + positionX, GameObject.Find("WeaponPoint").transform.position.y + positionY);
                points[i].transform.position = vec;

                Color color = points[i].GetComponent<SpriteRenderer>().color;
                color.a = 1 - i * (1f / density);//设置点渐变透明度
                points[i].GetComponent<SpriteRenderer>().color = color;
            }
        }

    }

    /// <summary>
    /// Hides the held weapon, marks the weapon type used on its first throw, then fires count shots
    /// 0.2 s apart (3 shots at 0, 0.2 and 0.4 s). type and velocity are captured once, while power,
    /// a and angle are read live on each shot.
    /// </summary>
    IEnumerator SpwanWeapon(int count, Transform wepaonTs, Transform objTs, Vector2 pos, Quaternion rot)
    {
        weapon[UIManager.init.currentWeapon].SetActive(false);
        if (CurrentLevel.init.weapTypeUsed[ReadProp.init.Prop[UIManager.init.currentWeapon].Type] == false)
        {
            CurrentLevel.init.SetWeaponUsed(ReadProp.init.Prop[UIManager.init.currentWeapon], 1);
        }
        int locusType = type;
        Vector2 vel = velocity;
        for (int i = 0; i < count; i++)
        {
            Player.init.nextFire = false;
            GameObject weaponOBJ = Instantiate(weaponPrefabs[UIManager.init.currentWeapon], pos, rot, wepaonTs);
            weaponOBJ.GetComponent<Weapon>().weaponTs = objTs;
            weaponOBJ.GetComponent<Weapon>().velocity = vel;
            weaponOBJ.GetComponent<Weapon>().power = power;
            weaponOBJ.GetComponent<Weapon>().a = a;
            weaponOBJ.GetComponent<Weapon>().type = locusType;
            weaponOBJ.GetComponent<Weapon>().rotation = angle;
            if (count>1)
            {
                // Bursts play the throw animation at double speed; single shots play it at normal
                // speed.
                Player.init.ChangeAnimator(2, false, "touzhi");
            }
            else
            {
                Player.init.ChangeAnimator(1, false, "touzhi");
            }
            AudioHolder.init.PlaySound(AudioHolder.init.fireClip);
            yield return new WaitForSeconds(0.2f);
        }

        
    }
    /// <summary>
    /// Fires on every completed Spine entry; only the throw animation sends the player back to the
    /// looping idle.
    /// </summary>
    void WeaponShow(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == "touzhi")
        {
            Player.init.ChangeAnimator(1, true, "daiji");
        }
    }
    /// <summary>
    /// Spine events named START carry a string: "fs" locks input, "js" shows the held weapon and
    /// unlocks input. Other strings do nothing.
    /// </summary>
    void State_Event(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "START")
        {
            if (e.String == "fs")
            {
                UIManager.init.isControl = false;
            }
            else if (e.String == "js")
            {
                weapon[UIManager.init.currentWeapon].SetActive(true);
                UIManager.init.isControl = true;
            }
        }
    }
}
