/*
 * Drives the player character from on-screen joystick axes each frame. It reads the move, aim and
 * grenade axes and turns them by the level camera's yaw, then rotates the body, moves the
 * NavMeshAgent, starts fire bursts and handles the grenade aiming circle. Update runs these steps
 * in a fixed order, and Look must come before Fire because Look records the fallback flag and may
 * overwrite LookVector. While Bombing is true, the circle is shown and BombTarget follows the
 * stick; when Bombing turns false, a grenade is thrown if the kept target is far enough.
 * DamageTaker.IsDead suppresses rotation, animation updates, movement, firing and aiming.
 */
using DG.Tweening;
using Assets.Scripts.Project.Entity.Level;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Behaviour
{
    public class JoystickBehaviour : MonoBehaviour
    {
        private NavMeshAgent _agent;
        private Animator _animator;
        private FireBehaviour _fireBehaviour;
        private DamageTaker _damageTaker;
        private GrenadeThrower _grenadeThrower;
        public Transform GrenaderCircle;
        public Transform GrenaderTarget;

        [HideInInspector]
        public Vector3 MoveVector;
        [HideInInspector]
        public Vector3 LookVector;
        [HideInInspector]
        public Vector3 BombVector;
        [HideInInspector]
        public Vector3 BombTarget;
        [HideInInspector]
        public bool Bombing;
        private bool _bombReady;
        private bool _lookFallback;

        public GrenadeThrow GrenadeThrowEvent { get; set; }
        
        private float _moveForward;
        private float _moveSide;
        private float _lookVelocity = 0.0F;
        private Quaternion lookRotation;
        private float CamRot;
        
        private float _agentSpeed;

        /// <summary>
        /// The value is stored even before Init, which applies it to the agent when it runs.
        /// </summary>
        public float AgentSpeed
        {
            get { return _agentSpeed; }
            set
            {
                _agentSpeed = value;
                if (_agent != null)
                    _agent.speed = _agentSpeed;
            }
        }

        [JetBrains.Annotations.UsedImplicitlyAttribute]
        private void Start()
        {
            Init();
        }

        public void Init()
        {
            _agent = GetComponent<NavMeshAgent>();
            if (!_agent.isOnNavMesh)
            {
                _agent.enabled = false;
                _agent.enabled = true;
            }
            _agent.speed = _agentSpeed;
            _animator = GetComponentInChildren<Animator>();
            _fireBehaviour = GetComponent<FireBehaviour>();
            _damageTaker = GetComponent<DamageTaker>();
            _grenadeThrower = GetComponent<GrenadeThrower>();

            // The circle starts shrunk to 0.1 and hidden; Bomb scales it up to 1 when aiming
            // begins.
            GrenaderCircle.localScale = Vector3.one * 0.1f;
            GrenaderCircle.gameObject.SetActive(false);
        }

        [JetBrains.Annotations.UsedImplicitlyAttribute]
        void Update()
        {
            SetVectorsViaJoystick();

            Look();

            Move();

            Fire();

            Bomb();
        }

        public void SetVectorsViaJoystick()
        {
            MoveVector = new Vector3(ETCInput.GetAxis("Horizontal"), 0, ETCInput.GetAxis("Vertical"));
            LookVector = new Vector3(ETCInput.GetAxis("FireX"), 0, ETCInput.GetAxis("FireZ"));
            BombVector = new Vector3(ETCInput.GetAxis("GrenadeX"), 0, ETCInput.GetAxis("GrenadeZ"));

            // The LevelCamera is fetched from the main camera's parent every frame. Its camRot yaw
            // turns all three stick vectors so that pushing up follows the camera.
            var levelCamera = LevelCamera.main.transform.parent.GetComponent<LevelCamera>();
            CamRot = levelCamera.camRot;
            MoveVector = Quaternion.Euler(0, CamRot, 0) * MoveVector;
            LookVector = Quaternion.Euler(0, CamRot, 0) * LookVector;
            BombVector = Quaternion.Euler(0, CamRot, 0) * BombVector;

            // Dividing by sin 45° (about 0.707) stretches the world-z input by about 1.414, so a
            // full-forward stick value of 1 becomes about 1.41. The grenade vector is not scaled.
            MoveVector.z /= Mathf.Sin(45f*Mathf.Deg2Rad);
            LookVector.z /= Mathf.Sin(45f * Mathf.Deg2Rad);
        }

        public void Move()
        {
            // Forward and side components of movement relative to the aim direction drive the
            // SpeedZ and SpeedX blend values; moving straight against the aim gives a negative
            // SpeedZ.
            _moveForward = Vector3.Dot(LookVector.normalized, MoveVector);
            _moveSide = Vector3.Cross(MoveVector.normalized,LookVector.normalized).y;

            if (_damageTaker.IsDead)
                return;

            _animator.SetFloat("SpeedZ", _moveForward);
            _animator.SetFloat("SpeedX", _moveSide);

            if (MoveVector == Vector3.zero)
                return;

            // Backpedalling with a strong stick is capped at 0.7 of agent speed, so a stick length
            // of 1 against the aim moves at 0.7 × speed. Otherwise movement scales with the stick
            // length.
            if (_moveForward < 0f && MoveVector.magnitude > .7f)
            {
                _agent.Move(MoveVector.normalized * 0.7f * _agent.speed * Time.deltaTime);
            }
            else
            {
                _agent.Move(MoveVector * _agent.speed * Time.deltaTime);
            }            
        }

        public void Look()
        {
            // With no aim input, the body faces the move direction, or the grenade direction if
            // there is no movement either. Fire skips these fallbacks.
            _lookFallback = LookVector.magnitude < .2f;
            if (_lookFallback)
                LookVector = MoveVector.normalized*0.5f;

            // With zero movement the vector is still short after the move fallback; the grenade
            // stick is then used, and with no input at all the facing stays as it is.
            if (LookVector.magnitude < .2f)
            {
                if (BombVector == Vector3.zero)
                {
                    return;
                }
                LookVector = BombVector.normalized * .5f;
            }

            if (_damageTaker.IsDead)
                return;

            lookRotation = Quaternion.LookRotation(LookVector.normalized);

            // SmoothDampAngle eases the yaw toward the target over about 0.1 seconds, carrying
            // _lookVelocity between frames; pitch and roll are forced to 0.
            transform.eulerAngles = new Vector3(0, Mathf.SmoothDampAngle(transform.eulerAngles.y, lookRotation.eulerAngles.y, ref _lookVelocity, .1f), 0);
        }

        public void Fire()
        {
            if (_damageTaker.IsDead)
                return;

            // Auto-fire needs an aim stick magnitude of at least 0.5; the fallbacks in Look do
            // not fire.
            if (_lookFallback || LookVector.magnitude < .5f)
                return;

            // JoystickFire ignores calls while a burst runs, so calling it every frame the stick
            // is held just chains bursts back to back.
            _fireBehaviour.JoystickFire();
        }

        public void Bomb()
        {
            if (_damageTaker.IsDead)
            {
                // The innermost child of each marker is shown only at quality level 0.
                GrenaderCircle.GetChild(0).GetChild(0).gameObject.SetActive(QualitySettings.GetQualityLevel()==0);
                GrenaderTarget.GetChild(0).GetChild(0).gameObject.SetActive(QualitySettings.GetQualityLevel() == 0);
                GrenaderCircle.DOKill();
                GrenaderCircle.localScale = Vector3.one * 0.1f;
                GrenaderCircle.gameObject.SetActive(false);

                Bombing = false;
                _bombReady = false;
                return;
            }

            if (Bombing)
            {
                GrenaderCircle.GetChild(0).GetChild(0).gameObject.SetActive(QualitySettings.GetQualityLevel() == 0);
                GrenaderTarget.GetChild(0).GetChild(0).gameObject.SetActive(QualitySettings.GetQualityLevel() == 0);
                if (!_bombReady)
                {
                    // On the first aiming frame, the circle is unparented so it can be placed in
                    // world space, and it scales up over 0.3 seconds. BombTarget is cleared so an
                    // earlier aim is not reused.
                    GrenaderCircle.parent = null;
                    GrenaderCircle.localEulerAngles = Vector3.zero;
                    GrenaderCircle.gameObject.SetActive(true);
                    GrenaderCircle.DOScale(Vector3.one, .3f);

                    BombTarget = Vector3.zero;
                }
                _bombReady = true;

                // A stick length of 1 puts the target marker 25 units out. BombTarget only updates
                // while the stick is off centre, so releasing the stick keeps the last aimed
                // offset.
                GrenaderTarget.localPosition = BombVector*25f;
                GrenaderCircle.position = transform.position;

                if(GrenaderTarget.localPosition.magnitude > 0f)
                    BombTarget = GrenaderTarget.localPosition;
            }
            else
            {
                if (_bombReady)
                {
                    GrenaderCircle.GetChild(0).GetChild(0).gameObject.SetActive(QualitySettings.GetQualityLevel() == 0);
                    GrenaderTarget.GetChild(0).GetChild(0).gameObject.SetActive(QualitySettings.GetQualityLevel() == 0);
                    // A throw needs a kept offset longer than 7 units, meaning a stick length
                    // above 0.28 (7/25); 0.2 gives 5 units and nothing is thrown.
                    // GrenadeThrowEvent is invoked without a null check, so it must be assigned
                    // first.
                    if (_grenadeThrower != null && _bombReady && BombTarget.magnitude>7f)
                    {
                        GrenadeThrowEvent.Invoke();
                        _grenadeThrower.Throw(transform.position + BombTarget, true);
                    }
                    GrenaderCircle.DOKill();
                    GrenaderCircle.gameObject.SetActive(false);
                    GrenaderCircle.localScale = Vector3.one * 0.1f;
                    _bombReady = false;
                    // The hidden circle goes back under the character until the next aim.
                    GrenaderCircle.parent = transform;
                }
            }
        }

        /// <summary>
        /// Signature of GrenadeThrowEvent, which is invoked just before a grenade is thrown.
        /// </summary>
        public delegate void GrenadeThrow();
    }
}
