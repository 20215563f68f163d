/*
 * Runs one creature. It falls along the device tilt, turns toward that direction, loses hp from
 * collisions and taps, eats items to grow, and merges with or splits from creatures of its own
 * type. Start builds the CharacterStateContext, fills it through SetupState and sizes the body by
 * level. FixedUpdate then forwards every physics step to the current state, and collisions call
 * the state's hooks before damage is applied. While a touch holds the creature it is registered
 * with CharacterTransformer, and SaveManager counters record creations, releases and meals.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Animator))]
public class Character : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static int DEFAULT_LEVEL = 2;
    public static float DEFAULT_HP = 100f;
    public static int MAX_LEVEL = 4;
    public static int LEVEL_UP_EXP_BASE = 3;

    /// <summary>
    /// A level of 2 makes SetLevelScale keep the base scale unchanged. type indexes the per-type
    /// counter arrays in SaveManager and CharacterManager.
    /// </summary>
    [System.Serializable]
    public class CharacterStatus
    {
        public int level = DEFAULT_LEVEL;

        public float hp = DEFAULT_HP;
        
        public int exp;

        public CharacterType type;
    }

    [SerializeField]
    private Message _message;

    [SerializeField]
    private CharacterEye _characterEye;

    [SerializeField]
    private CharacterMouth _characterMouth;

    [SerializeField]
    private CharacterStatus status = new CharacterStatus();

    public Animator Animator {
        get { return _animator; }
    }

    public CharacterStatus Status
    {
        get { return this.status; }
        set { this.status = value; }
    }

    public Rigidbody2D Rigidbody
    {
        get { return this.rigidbody2d; }
    }

    public CharacterStateContext StateContext
    {
        get { return _stateContext; }
    }

    private Rigidbody2D rigidbody2d;
    private CircleCollider2D circleCollider;
    /// <summary>
    /// True between pointer down and pointer up. A same-type collision merges only while this is
    /// set.
    /// </summary>
    private bool isTouched;
    private SpriteRenderer sprite;
    private Animator _animator;
    private CharacterStateContext _stateContext;
    /// <summary>
    /// Size at level 2. SetLevelScale multiplies it, so it has to be captured before the first
    /// scaling.
    /// </summary>
    private Vector3 _baseScale = Vector3.one;

    protected virtual void Start()
    {
        // Created first because SetupState, FixedUpdate and the collision handlers all go through
        // it.
        _stateContext = new CharacterStateContext(this);
        _animator = GetComponent<Animator>();

        // Read before SetLevelScale, so the prefab's own scale becomes the level-2 reference.
        _baseScale = transform.localScale;
        Input.gyro.enabled = true;
        Input.simulateMouseWithTouches = true;
        rigidbody2d = GetComponent<Rigidbody2D>();
        circleCollider = GetComponent<CircleCollider2D>();
        sprite = GetComponent<SpriteRenderer>();
        // Engine gravity is switched off because FixedUpdate adds the tilt vector itself.
        rigidbody2d.gravityScale = 0f;
        SetupState();
        SetLevelScale();

        // Counts every instance that starts, including copies made by Split.
        SaveManager.I.Data._createCounters[(int) status.type]++;
    }

    public void Dead()
    {
        // The smoke copies the creature's position, rotation and size. OnDestroy removes it from
        // the transformer again, which does nothing when it is no longer listed.
        GameObject smoke = EffectManager.I.Create("Smoke");
        smoke.transform.position = transform.position;
        smoke.transform.rotation = transform.rotation;
        smoke.transform.localScale = transform.localScale;
        
        CharacterTransformer.I.Unregister(this);
        SaveManager.I.Data._releaseCounters[(int) Status.type]++;
        Destroy(this.gameObject);
    }

    protected virtual void OnDestroy()
    {
        CharacterTransformer.I.Unregister(this);
        CharacterManager.I.Unregister(this);
    }

    protected virtual void SetupState()
    {
        _stateContext.AddState(CharacterStateEnum.Idle, new CharacterStateIdle(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Damage, new CharacterStateDamage(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Eat, new CharacterStateEat(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Sad, new CharacterStateSad(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Sleep, new CharacterStateSleep(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Smile, new CharacterStateSmile(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Song, new CharacterStateSong(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Confusion, new CharacterStateConfusion(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Huu, new CharacterStateHuu(_stateContext));
        _stateContext.AddState(CharacterStateEnum.Escape, new CharacterStateEscape(_stateContext));

        _stateContext.ChangeState(CharacterStateEnum.Idle);
    }

    void FixedUpdate()
    {
        // Gravity is added as a velocity change on every step, so speed keeps building in the tilt
        // direction until something opposes it. With the gyro off, straight down is used.
        var velocity = Input.gyro.gravity;
        if (!Input.gyro.enabled)
        {
            velocity = - Vector3.up;
        }
        rigidbody2d.velocity += new Vector2(velocity.x, velocity.y);

        float z = transform.rotation.eulerAngles.z;
        // Turns 5% of the remaining angle per step. For example, with z at 0 and gravity pointing
        // right, SignedAngle from down gives 90, so rotation grows by 4.5 degrees.
        float deltaZ = Mathf.DeltaAngle(z, Vector2.SignedAngle(Vector2.down, new Vector2(velocity.x, velocity.y)));
        rigidbody2d.rotation += deltaZ * 0.05f;

        _stateContext.CurrentState.OnUpdate();
    }

    /// <summary>
    /// A positive sign forces the x scale negative, mirroring the body. Mathf.Abs keeps repeated
    /// calls from toggling it. Turning the child message 180 degrees about Y cancels the mirror, so
    /// the message is not shown reversed.
    /// </summary>
    public void Flip(float sign)
    {
        if (sign > 0f)
        {
            var scale = transform.localScale;
            _message.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            transform.localScale = new Vector3(-Mathf.Abs(scale.x), scale.y, scale.z);
        }
        else
        {
            var scale = transform.localScale;
            _message.transform.localRotation = Quaternion.identity;
            transform.localScale = new Vector3(Mathf.Abs(scale.x), scale.y, scale.z);
        }
    }

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // キャラクターとの衝突
        if (collision.gameObject.CompareTag("Character"))
        {
            var character = collision.gameObject.GetComponent<Character>();

            // The state reacts before any damage or merge happens.
            _stateContext.CurrentState.OnCollisionCharacter(character);
            
            // Damage is the sum of both speeds over 10. For example, speeds of 20 and 30 cost 5
            // hp.
            float collideVal = rigidbody2d.velocity.magnitude / 10f;
            
            float damage = character.Rigidbody.velocity.magnitude / 10f;
            damage += collideVal;

            status.hp -= damage;

            if (character.Status.type == this.Status.type)
            {
                // This is a squared distance, so at level 2 the centres must be closer than about
                // 1.41 units. The bound widens as level rises.
                var distance = (character.transform.position - this.transform.position).sqrMagnitude;
                if (distance < 1 * status.level && isTouched)
                {
                    // Combine heals to full, so the damage just applied is discarded.
                    this.Combine(collision.gameObject);
                    return;
                }
            }

            if (IsDead())
            {
                // Integer halving. Level 4 becomes 2 and splits into two level-2 creatures, 3
                // becomes 1, and 1 becomes 0, which removes the creature.
                status.level /= 2;
                
                if (status.level <= 0)
                {
                    Dead();
                }
                else
                {
                    Split();
                }
            }
        }

        // アイテムとの衝突
        if (collision.gameObject.CompareTag("Item"))
        {
            var item = collision.gameObject.GetComponent<Item>();
            _stateContext.CurrentState.OnCollisionItem(item);
            
            item.Use();
            // Each meal heals fully and gives one exp. A level-up needs exp above level³ × 3,
            // which is 24 at level 2, so the 25th meal reaches level 3. Exp then resets and the
            // level stops at MAX_LEVEL.
            this.status.hp = DEFAULT_HP;
            status.exp++;
            if (status.exp > Mathf.Pow(status.level, 3) * LEVEL_UP_EXP_BASE)
            {
                status.exp = 0;
                status.level = Mathf.Min(status.level + 1, MAX_LEVEL);
                SetLevelScale();
            }

            // Stops the creature where it ate.
            rigidbody2d.velocity = Vector2.zero;

            SaveManager.I.Data._eatCounter++;
            _stateContext.ChangeState(CharacterStateEnum.Eat);
        }
    }

    public bool IsDead()
    {
        return status.hp <= 0;
    }
    
    /// <summary>
    /// The result is one above the higher of the two levels, capped. For example, levels 2 and 3
    /// give 4. The other creature is destroyed and this one healed. Scale is recomputed even when
    /// the types differ.
    /// </summary>
    public void Combine(GameObject combineTarget)
    {
        var character = combineTarget.GetComponent<Character>();
        if (character.status.type == this.status.type)
        {
            status.level = Mathf.Max(status.level, character.status.level);
            status.level = Mathf.Min(status.level + 1, MAX_LEVEL);
            Destroy(character.gameObject);
            status.hp = DEFAULT_HP;
        }           
        SetLevelScale();
    }
    
    
    /// <summary>
    /// The copy takes the already halved level and this creature's base scale. Its localScale is
    /// set to that base so that its own Start captures the same base before scaling by level. This
    /// creature keeps the halved level, shrinks and heals.
    /// </summary>
    public void Split()
    {
        var character = CharacterFactory.I.Create(
            Status.type, this.gameObject.transform.position, 
            this.gameObject.transform.rotation
        );
        character.status.level = status.level;
        character._baseScale = this._baseScale;
        character.transform.localScale = this._baseScale;
        SetLevelScale();
        status.hp = DEFAULT_HP;
    }

    public void SetLevelScale()
    {
        // Level 1 gives half the base size, 2 the base size, 4 double.
        transform.localScale = _baseScale * (0.5f * status.level);
    }


    public void Shout(Message.MessageType messageType)
    {
        _message.Show(messageType);
    }

    /// <summary>
    /// Each tap costs 10 hp, so a fresh creature survives nine taps and the tenth halves its level.
    /// While it is alive, CharacterTransformer holds it at the touch point until OnPointerUp.
    /// </summary>
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        status.hp -= 10f;
        
        if (IsDead())
        {
            status.level /= 2;

            if (status.level <= 0)
            {
                Dead();
            }
            else
            {
                Split();
            }
        }
        else
        {
            isTouched = true;
            CharacterTransformer.I.Register(this);
            _stateContext.ChangeState(CharacterStateEnum.Damage);
        }
    }
    
    public virtual void OnPointerUp(PointerEventData eventData)
    {
        isTouched = false;
        // This local status hides the status field. Release adds 1% of the touch acceleration as a
        // throw.
        var status = TouchManager.GetStatus();
        rigidbody2d.velocity += status.acceleration * 0.01f;
        
        CharacterTransformer.I.Unregister(this);
    }
}
