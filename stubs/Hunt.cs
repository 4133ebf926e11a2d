// Stand-in for the game's 3D hunt (player, weapon, sights, animals, cameras, weapon viewer and
// view modes). The real scripts drive models, animations and shaders; these keep only the state
// that the HUD and the menus read, and change it for the calls they make. A shot is a ray from the
// camera's centre tested against each animal's sphere and the ground plane y = 0.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The hunter: the weapon in hand, walking, the scope and the items.</summary>
public class Player : MonoBehaviour
{
    public enum TouchEvent { Shoot, Load, Sight, WalkOne, WalkTwo }

    /// <summary>How far the hunter may walk to either side, and how fast.</summary>
    public const float WalkLimit = 10f;
    public const float WalkSpeed = 2f;

    public Weapon Weapon;
    public GameObject SightObject;
    public float MoveSpeed;
    public bool IsMotionMode;
    public bool PlayerSightTurn;
    public bool WeaponVisbile = true;

    public bool CanMoveLeft { get { return WalkOffset() > -WalkLimit; } }
    public bool CanMoveRight { get { return WalkOffset() < WalkLimit; } }
    public bool SightState { get { return Weapon.IsScopeEnable; } }
    public bool IdleState { get { return !Weapon.IsScopeEnable && Weapon.CurrentFSMState == StateMachineManager.IDLE; } }

    public void Init(string weaponName)
    {
        Weapon = new GameObject("Weapon").AddComponent<Weapon>();
        Weapon.transform.parent = transform;
        Weapon.Init(DataManager.GetWeaponTableData(weaponName));
        LevelData level = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
        IsMotionMode = level != null && level.motionMode;
    }

    private float WalkOffset()
    {
        return SingletonUnity<PlayerCamera>.Exists ? SingletonUnity<PlayerCamera>.Instance.transform.position.x : 0f;
    }

    public void SetTouchEvent(TouchEvent touchEvent)
    {
        switch (touchEvent)
        {
            case TouchEvent.Shoot:
                Weapon.Shoot();
                break;
            case TouchEvent.Load:
                Weapon.Load();
                break;
            case TouchEvent.Sight:
                SetScope(!Weapon.IsScopeEnable);
                break;
        }
    }

    void Update()
    {
        if (MoveSpeed != 0 && SingletonUnity<PlayerCamera>.Exists)
        {
            Transform cam = SingletonUnity<PlayerCamera>.Instance.transform;
            Vector3 p = cam.position;
            p.x = Mathf.Clamp(p.x + MoveSpeed * WalkSpeed * Time.deltaTime, -WalkLimit, WalkLimit);
            cam.position = p;
        }
    }

    private void SetScope(bool isEnable)
    {
        Weapon.IsScopeEnable = isEnable;
        if (SightObject != null)
        {
            NGUITools.SetActive(SightObject, isEnable);
        }
    }

    public bool isCanUseProp()
    {
        return Weapon.CurrentFSMState == StateMachineManager.IDLE;
    }

    public bool isCanUseAuto()
    {
        return Weapon.CurrentFSMState == StateMachineManager.IDLE;
    }

    /// <summary>Every animal hears the grenade and is stunned.</summary>
    public void UseStunGrenade()
    {
        foreach (Animal animal in new List<Animal>(ListedUnity<Animal>.ALL))
        {
            animal.Notify(Animal.NoticeStun, null);
        }
    }

    public void UseNightVision(bool isEnable)
    {
        SingletonUnity<ViewManager>.Instance.CurrentViewMode = isEnable ? InfraredManager.ViewMode.Infrared : InfraredManager.ViewMode.Normal;
        Weapon.Sight.UseBattery = isEnable;
    }

    public void SightToIdle(int state)
    {
        SetScope(false);
    }

    public void SetWeaponVisual(bool isVisible)
    {
        WeaponVisbile = isVisible;
    }

    public void SetWeaponSightReticleAlpha(float alpha)
    {
        Weapon.CurrentSightReticle.Alpha = alpha;
    }
}

/// <summary>The weapon in hand: magazine, state machine and the shot itself.</summary>
public class Weapon : MonoBehaviour
{
    public const float ShotTime = 0.3f;
    public const float DefaultLoadTime = 1f;

    public WeaponTableData Table;
    public int BulletCount;
    public int CurrentFSMState = StateMachineManager.IDLE;
    public bool IsScopeEnable;
    public SightReticle CurrentSightReticle;
    public Sight Sight;
    public Transform BulletTransform;
    private float stateEndTime;

    public WeaponData CurrentWeaponData { get { return Table.CurrentData; } }
    public int MaxBullet { get { return CurrentWeaponData.magazineCapacity; } }
    public WeaponData.MagazineType CurrentMagazineType { get { return CurrentWeaponData.magazineType; } }
    public Sight.SightType SightType { get { return CurrentWeaponData.sightType; } }

    public void Init(WeaponTableData table)
    {
        Table = table;
        BulletTransform = new GameObject("Bullet").transform;
        BulletTransform.parent = transform;
        BulletCount = MaxBullet;
        CurrentWeaponData.weaponAction = ActionTypeConst.IDLE;
        CurrentSightReticle = gameObject.AddComponent<SightReticle>();
        Sight = gameObject.AddComponent<Sight>();
        Sight.batteryLife = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseVision()).CurrentData.batteryLife;
    }

    /// <summary>
    /// Takes a bullet and sends the ray from the camera's centre: the nearest animal it passes
    /// within the radius of is hit, else the ground; an empty magazine loads instead.
    /// </summary>
    public void Shoot()
    {
        if (CurrentFSMState != StateMachineManager.IDLE)
        {
            return;
        }
        if (BulletCount <= 0)
        {
            Load();
            return;
        }
        BulletCount--;
        SetState(StateMachineManager.SHOOTING, ActionTypeConst.SHOOT, ShotTime);
        Camera cam = SingletonUnity<PlayerCamera>.Instance.camera;
        Ray ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth / 2f, cam.pixelHeight / 2f, 0));
        float distance;
        Animal target = Animal.Find(ray, out distance);
        bool isGround = target == null && ray.direction.y < 0;
        Vector3 end = target != null ? ray.GetPoint(distance) : isGround ? ray.GetPoint(-ray.origin.y / ray.direction.y) : ray.GetPoint(1000f);
        if (CurrentWeaponData.weaponType == WeaponData.WeaponType.Rocket)
        {
            if (Messager.OnStartRocketAction != null)
            {
                Messager.OnStartRocketAction(this, end);
            }
            return;
        }
        if (Messager.OnWeaponEffectAction != null)
        {
            Messager.OnWeaponEffectAction(this, false, end);
        }
        if (target != null)
        {
            target.Hit(Animal.GetHitPart(ray, target), end, CurrentWeaponData.damage);
        }
        else if (isGround && Messager.onEnvironmentHitAction != null)
        {
            RaycastHit hit = new RaycastHit { point = end, normal = Vector3.up, collider = UnityEngine.Object.FindObjectOfType<Collider>() };
            Messager.onEnvironmentHitAction(hit, CurrentWeaponData);
        }
    }

    public void Load()
    {
        if (CurrentFSMState == StateMachineManager.IDLE && BulletCount < MaxBullet)
        {
            SetState(StateMachineManager.LOADING, ActionTypeConst.LOAD, CurrentWeaponData.loadSpeed > 0 ? CurrentWeaponData.loadSpeed : DefaultLoadTime);
        }
    }

    private void SetState(int state, int action, float time)
    {
        CurrentFSMState = state;
        CurrentWeaponData.weaponAction = action;
        stateEndTime = Time.time + time;
    }

    void Update()
    {
        if (CurrentFSMState == StateMachineManager.IDLE || Time.time < stateEndTime)
        {
            return;
        }
        if (CurrentFSMState == StateMachineManager.SHOOTING && Messager.OnWeaponEffectAction != null)
        {
            Messager.OnWeaponEffectAction(this, true, BulletTransform.position);
        }
        if (CurrentFSMState == StateMachineManager.LOADING)
        {
            BulletCount = MaxBullet;
        }
        SetState(StateMachineManager.IDLE, ActionTypeConst.IDLE, 0);
    }
}

/// <summary>The thermal goggles: their charge runs from 1 to 0 over the battery life while in use.</summary>
public class Sight : MonoBehaviour
{
    public enum SightType { Undefine, None, Scope }

    public float Charge = 1f;
    public float batteryLife = 30f;
    public bool UseBattery;

    private bool isDraing;

    /// <summary>Set by a coolant: the goggles are cooled, so the charge is full again.</summary>
    public bool IsDraing
    {
        get { return isDraing; }
        set
        {
            isDraing = value;
            if (value)
            {
                Charge = 1f;
            }
        }
    }

    /// <summary>The goggles have a battery at all.</summary>
    public bool isCanUse { get { return batteryLife > 0; } }

    /// <summary>The charge drains only while thermal vision is on; at zero it switches off.</summary>
    void Update()
    {
        if (UseBattery)
        {
            Charge = Mathf.Max(0f, Charge - Time.deltaTime / batteryLife);
            if (Charge <= 0)
            {
                UseBattery = false;
                SingletonUnity<ViewManager>.Instance.CurrentViewMode = InfraredManager.ViewMode.Normal;
            }
        }
    }
}

/// <summary>The crosshair: its alpha; showing it and marking an animal in it are drawing only.</summary>
public class SightReticle : MonoBehaviour
{
    public float Alpha = 1f;
    public float Angeldeg = 0.05f;

    public void SetVisual(bool isVisible)
    {
    }

    public void TargetInSight(bool isInSight)
    {
    }
}

/// <summary>An animal: a sphere around its centre, its life, and what it was last told.</summary>
public class Animal : ListedUnity<Animal>
{
    public enum HitPart { Heart, Lung, Brain, Body }

    public class HitResult
    {
        public HitPart part;
        public Vector3 point;
    }

    public const int NoticeFlee = 0;
    public const int NoticeAlert = 1;
    public const int NoticeStun = 2;

    public float Radius = 1f;
    public int Life = 1;
    public int Notice = -1;
    public AnimalData CurrentAnimalData;

    public Vector3 CenterPosition { get { return transform.position + Vector3.up * Radius; } }

    public void Init(AnimalType type)
    {
        CurrentAnimalData = DataManager.GetAnimData(type);
        Life = CurrentAnimalData.Life;
    }

    public void Notify(int notice, object value)
    {
        Notice = notice;
    }

    /// <summary>The nearest animal the ray passes within the radius of, and how far along it.</summary>
    public static Animal Find(Ray ray, out float distance)
    {
        Animal found = null;
        distance = float.MaxValue;
        foreach (Animal animal in ALL)
        {
            float along = Vector3.Dot(animal.CenterPosition - ray.origin, ray.direction);
            if (along > 0 && along < distance && (ray.GetPoint(along) - animal.CenterPosition).magnitude < animal.Radius)
            {
                found = animal;
                distance = along;
            }
        }
        return found;
    }

    /// <summary>The zone from how far the ray passes from the centre: heart, lung, brain, body.</summary>
    public static HitPart GetHitPart(Ray ray, Animal animal)
    {
        float along = Vector3.Dot(animal.CenterPosition - ray.origin, ray.direction);
        float off = (ray.GetPoint(along) - animal.CenterPosition).magnitude / animal.Radius;
        return off < 0.2f ? HitPart.Heart : off < 0.4f ? HitPart.Lung : off < 0.55f ? HitPart.Brain : HitPart.Body;
    }

    /// <summary>Vital zones take four times the damage, the lung twice; a kill deactivates the animal.</summary>
    public void Hit(HitPart part, Vector3 point, int damage)
    {
        Life -= part == HitPart.Body ? damage : part == HitPart.Lung ? damage * 2 : damage * 4;
        bool isLast = Life <= 0;
        List<HitResult> list = new List<HitResult> { new HitResult { part = part, point = point } };
        if (Messager.onAnimalHitAction != null)
        {
            Messager.onAnimalHitAction(this, list, isLast);
        }
        if (isLast)
        {
            gameObject.SetActive(false);
        }
    }

    public static Vector3 GetShowBloodHitPoint(List<HitResult> list)
    {
        return list[0].point;
    }
}

/// <summary>The hunter's camera: turned by touch input, shaking, showcase and closing show.</summary>
public class PlayerCamera : SingletonUnity<PlayerCamera>
{
    public const float TurnSpeed = 0.1f;

    public float Shake;
    public bool AllowMove = true;
    public bool IsShowCase;
    private float yaw;
    private float pitch;
    private float lastShowEndTime = -1f;

    public void OnTouchInput(Vector2 delta)
    {
        if (!AllowMove)
        {
            return;
        }
        yaw += delta.x * TurnSpeed;
        pitch = Mathf.Clamp(pitch - delta.y * TurnSpeed, -60f, 60f);
        transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
    }

    public void LookAt(Vector3 point)
    {
        Quaternion look = Quaternion.LookRotation(point - transform.position);
        Vector3 angles = look.eulerAngles;
        pitch = angles.x > 180 ? angles.x - 360 : angles.x;
        yaw = angles.y;
        transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
    }

    public void StartShowCase()
    {
        IsShowCase = true;
    }

    public void StartLastShow(float time)
    {
        lastShowEndTime = Time.time + time;
    }

    public bool IsDoingLastShow()
    {
        return Time.time < lastShowEndTime;
    }
}

/// <summary>Aim-and-shoot: turns to an animal inside the camera's view and fires.</summary>
public class AutoShooting : SingletonUnity<AutoShooting>
{
    public bool StartAutoShooting()
    {
        PlayerCamera playerCamera = SingletonUnity<PlayerCamera>.Instance;
        Camera cam = playerCamera.camera;
        Animal found = null;
        float best = cam.fieldOfView / 2f;
        foreach (Animal animal in ListedUnity<Animal>.ALL)
        {
            Vector3 dir = (animal.CenterPosition - cam.transform.position).normalized;
            float angle = (float)(Math.Acos(Mathf.Clamp(Vector3.Dot(dir, cam.transform.forward), -1f, 1f)) * 180.0 / Math.PI);
            if (angle < best)
            {
                best = angle;
                found = animal;
            }
        }
        if (found == null)
        {
            return false;
        }
        playerCamera.LookAt(found.CenterPosition);
        SingletonDontDestoryUnity<GameManger>.Instance.Player.Weapon.Shoot();
        return true;
    }
}

/// <summary>A rocket: flies to its end point, hurts the animals near it and explodes.</summary>
public class RocketControl : MonoBehaviour
{
    public const float FlyTime = 0.5f;
    public const float BlastRadius = 3f;
    public const string ExplosionName = "Explosion/rocket_explosion";

    private Weapon weapon;
    private Vector3 from;
    private Vector3 to;
    private float passTime = -1f;

    public void Init(Weapon weapon, Vector3 start, Vector3 end)
    {
        this.weapon = weapon;
        from = start;
        to = end;
        passTime = 0;
    }

    void Update()
    {
        if (passTime < 0)
        {
            return;
        }
        passTime += Time.deltaTime;
        transform.position = Vector3.Lerp(from, to, passTime / FlyTime);
        if (passTime < FlyTime)
        {
            return;
        }
        passTime = -1f;
        foreach (Animal animal in new List<Animal>(ListedUnity<Animal>.ALL))
        {
            if ((animal.CenterPosition - to).magnitude < BlastRadius)
            {
                animal.Hit(Animal.HitPart.Body, animal.CenterPosition, weapon.CurrentWeaponData.damage);
            }
        }
        if (Messager.OnExplosionAction != null)
        {
            Messager.OnExplosionAction(to, ExplosionName);
        }
        SingletonUnity<PoolManager>.Instance.Destory(gameObject, "WeaponBullets/rocket", 0);
    }
}

/// <summary>The menu's backdrop camera: where it looks and its blur are drawing only.</summary>
public class ShowCameraControl : SingletonUnity<ShowCameraControl>
{
    public void StartLookScence(bool isEnable) { }
    public void BlurLookScene(bool isEnable) { }
    public void SetWeaponStore(bool isEnable) { }
}

/// <summary>The dark backdrop that fades in behind the menus: drawing only.</summary>
public class BlackAnimFadeInOutControl : SingletonUnity<BlackAnimFadeInOutControl>
{
    public void PlayAnim(bool isIn)
    {
    }
}

/// <summary>The 3D weapon viewer of the menus; a click on the weapon starts the close view.</summary>
public class UIShowWeaponModel : SingletonUnity<UIShowWeaponModel>
{
    public enum LookWeaponState { WAIT_STATE, SMOOTH_STATE }

    public Action OnSmoothStart;
    public Action OnSmoothEnd;
    public LookWeaponState State;
    public string CurrentWeaponName = string.Empty;

    public void CreateWeapon(WeaponTableData data, Vector3 position, Vector3 angle, float scale)
    {
        OnlyCreateWeapon(data, position, angle, scale);
    }

    public void OnlyCreateWeapon(WeaponTableData data, Vector3 position, Vector3 angle, float scale)
    {
        CurrentWeaponName = data.BaseData.tableName;
    }

    public void SetWeaponActive(bool isActive) { }
    public void SetSmooth(LookWeaponState state) { State = state; }
    public void InitSmoothFinger(Vector3 position, Vector3 angle) { State = LookWeaponState.SMOOTH_STATE; }
    public void StopSmooth(Vector3 position, Vector3 angle) { State = LookWeaponState.WAIT_STATE; }
    public void StopCameraTween() { }

    void OnClick()
    {
        if (State == LookWeaponState.WAIT_STATE && OnSmoothStart != null)
        {
            OnSmoothStart();
        }
    }
}

/// <summary>Which view the hunt is seen in.</summary>
public class ViewManager : SingletonUnity<ViewManager>
{
    public InfraredManager.ViewMode CurrentViewMode = InfraredManager.ViewMode.Normal;
}

/// <summary>The thermal view's shader switch.</summary>
public class InfraredManager : MonoBehaviour
{
    public enum ViewMode { Normal, Infrared }

    public enum ShaderType { Environment }

    public ShaderType mCurrentShader;
}

/// <summary>The scene lighting under the menus: drawing only.</summary>
public class LightCullMask : SingletonUnity<LightCullMask>
{
    public void SetAmbientColor(bool open)
    {
    }
}

/// <summary>A shooting-range target's swing when hit: motion only.</summary>
public class SampleHarmonic : MonoBehaviour
{
    public void Hit(WeaponData weaponData)
    {
    }
}
