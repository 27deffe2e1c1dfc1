/*
 * Walks the player forward or backward with a CharacterController. In the Windows editor, the
 * middle and right mouse buttons set the move flags each physics step, and mouse look is
 * initialised. On Android and iPhone, Bluetooth callbacks set the flags, and the body's yaw is
 * copied from the camera before moving. A fireBloodAdd message plays the groundGlow particle
 * effect.
 */
using UnityEngine;

public class FirstController : MonoBehaviour
{

    #region vars

    [SerializeField]
    private UnityStandardAssets.Characters.FirstPerson.MouseLook m_MouseLook;
    [SerializeField]
    private float m_StickToGroundForce;
    [SerializeField]
    private float m_GravityMultiplier;
    private Camera m_Camera;
    private CharacterController m_CharacterController;
    private Vector2 m_Input;
    private Vector3 m_MoveDir = Vector3.zero;
    private CollisionFlags m_CollisionFlags;
    private bool isMoveForward;
    private bool isMoveBack;
  private Transform cameraTransform;

  private float speed = 3;

    #endregion

    #region life

    void Start()
    {
        m_Camera = Camera.main;
        m_CharacterController = GetComponent<CharacterController>();
    // On mobile the body's yaw is read from this camera child, so a child named "Main Camera" must
    // exist.
    cameraTransform = transform.FindChild("Main Camera").transform;

    if (Application.platform == RuntimePlatform.WindowsEditor)
    {
      m_MouseLook.Init(transform, m_Camera.transform);
    }
    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
    {
      BLTest();
    }

    MessageCenter.instance.AddEvtListener(MsgType.fireBloodAdd, BloodAdd);



    }

  void BLTest()
  {
    BluetothHelp.instance.forwardAction = ((isDown) =>
    {
      isMoveForward = isDown;
    });
    BluetothHelp.instance.retreatAction = ((isDown) =>
    {
      isMoveBack = isDown;
    });
  }

    /// <summary>
    /// Only the Windows editor and Android/iPhone branches move the player; on any other platform
    /// this step does nothing.
    /// </summary>
    void FixedUpdate()
    {
      
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
        if (Input.GetMouseButton(2))
        {
            isMoveForward = true;
        }
        else
        {
            isMoveForward = false;
        }

        if (Input.GetMouseButton(1))
        {
            isMoveBack = true;
        }
        else
        {
            isMoveBack = false;
        }

        // Forward wins when both flags are set. Each move is a fixed 0.08 units per physics step
        // regardless of step length, which is 4 units per second at a 0.02 s fixed step.
        if (isMoveForward)
        {
            m_MoveDir = transform.forward * .08f;
            if (m_CharacterController.isGrounded)
            {
                // While grounded, the downward push keeps the controller in contact with the
                // ground. In the air, a gravity term is added instead. Because m_MoveDir is
                // rebuilt every step, that term does not grow from one step to the next.
                m_MoveDir.y = -m_StickToGroundForce;
            }
            else
            {
                m_MoveDir += Physics.gravity * m_GravityMultiplier * Time.fixedDeltaTime;
            }
            m_CharacterController.Move(m_MoveDir);
        }
        else if (isMoveBack)
        {
            m_MoveDir = -transform.forward * .08f;
            if (m_CharacterController.isGrounded)
            {
                m_MoveDir.y = -m_StickToGroundForce;
            }
            else
            {
                m_MoveDir += Physics.gravity * m_GravityMultiplier * Time.fixedDeltaTime;
            }
            m_CharacterController.Move(m_MoveDir);
        }
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
    // Only the camera's yaw is copied, so looking up or down never tilts the body or its move
    // direction.
    Vector3 rot = new Vector3(0,cameraTransform.eulerAngles.y,0);
    transform.rotation = Quaternion.Euler(rot);

    if (isMoveForward)
    {
      m_MoveDir = transform.forward * .08f;
      if (m_CharacterController.isGrounded)
      {
        m_MoveDir.y = -m_StickToGroundForce;
      }
      else
      {
        m_MoveDir += Physics.gravity * m_GravityMultiplier * Time.fixedDeltaTime;
      }
      m_CharacterController.Move(m_MoveDir);
    }
    else if (isMoveBack)
    {
      m_MoveDir = -transform.forward * .08f;
      if (m_CharacterController.isGrounded)
      {
        m_MoveDir.y = -m_StickToGroundForce;
      }
      else
      {
        m_MoveDir += Physics.gravity * m_GravityMultiplier * Time.fixedDeltaTime;
      }
      m_CharacterController.Move(m_MoveDir);
    }
        }
  }

  private void RotateView()
    {
        m_MouseLook.LookRotation(transform, m_Camera.transform);
    }

    private void BloodAdd(Message m)
    {
        // The particle system is looked up by child name on every message rather than cached.
        transform.FindChild("groundGlow").GetComponent<ParticleSystem>().Play();
    }
    void OnDestroy()
    {
        MessageCenter.instance.RemoveEvtListener(MsgType.fireBloodAdd, BloodAdd);
    }

    #endregion
}
