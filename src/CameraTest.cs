/*
 * Positions a camera in one of two modes, chosen each frame by SceneManager's camera-follow flag.
 * With the flag off and a player that is neither dead nor standing up, the camera sits behind
 * m_target along its own yaw and pitch, shifted by a smoothed side offset and raised by m_height,
 * and its rotation is left as it is. With the flag on, it aims at the target given to
 * SetCameraFollow and narrows its field of view as that target gets farther away. SetCameraFollow
 * saves the rotation and field of view that RecoverCamerFollow restores, so the two are called in
 * that order.
 */
using UnityEngine;

public class CameraTest : MonoBehaviour {

    public Transform m_target;
    public float m_offsetRange;
    public Vector3 m_currentOffset;
    public float m_moveDamping;
    public bool m_isChangeSide;

    public float m_distance = 10.0f;			// 目标与摄像机之间的距离.
    public float m_height = 5.0f;					// 摄像机的高度.
    public float m_heightDamping = 2.0f;			// 高度阻尼.
    public float m_rotationDamping = 3.0f;			// 水平转动的阻尼.

    private Quaternion m_tempQuaternion;
    private string m_targetTag;               // 目标标签
    private float m_tempFieldFOfView;         // 视角
    private bool m_isLookAtTarget;
    static public CameraTest instance;


    void Start()
    {
        instance = this;
        m_currentOffset = Vector3.zero;
    }


    void Update()
    {
        //	如果目标不存在，则不做任何操作.
		if (PlayerHealth.instance!=null && SceneManager.Instance.GetCameraFollow() == false)
		{
            if(!PlayerHealth.instance.m_isDead && !m_target.GetComponent<PlayerShootF>().m_isStandUp)
            {
                float angleY = transform.eulerAngles.y;                                             // 获取一个USE就瞄准的角度
                float angleX = transform.eulerAngles.x;                                            // x方向的角度
                Quaternion cameraRotation = Quaternion.Euler(angleX, angleY, 0.0f);
                Vector3 offsetPos = Vector3.zero;
                // The offset direction is the camera yaw turned by 90 degrees. With yaw 0 the
                // radian is π/2, so offsetPos becomes (m_offsetRange, 0, 0): a point to the
                // camera's right on a flat circle of radius m_offsetRange.
                float radian = (transform.eulerAngles.y + 90.0f) / 180.0f * Mathf.PI;
                // 需要单独判断，只有转动大于150角度时，需要减去360度
                if (transform.rotation.eulerAngles.y > 150.0f)
                {
                    radian = (transform.eulerAngles.y + 90.0f - 360.0f) / 180.0f * Mathf.PI;
                }
                offsetPos = new Vector3(m_offsetRange * Mathf.Sin(radian), 0, m_offsetRange * Mathf.Cos(radian));

                // 运动平滑
                m_currentOffset.x = Mathf.LerpAngle(m_currentOffset.x, offsetPos.x, m_moveDamping * Time.deltaTime);
                m_currentOffset.y = Mathf.LerpAngle(m_currentOffset.y, offsetPos.y, m_moveDamping * Time.deltaTime);
                m_currentOffset.z = Mathf.LerpAngle(m_currentOffset.z, offsetPos.z, m_moveDamping * Time.deltaTime);

                transform.position = m_target.position + m_currentOffset;
                transform.position -= cameraRotation * Vector3.forward * m_distance;
                transform.position = new Vector3(transform.position.x, transform.position.y + m_height, transform.position.z);              // 注：一开始x position 39，y position 28   
            }

		}
        else if(SceneManager.Instance.GetCameraFollow() == true)
        {
            // 观察敌方
            if (m_target != null)
            {
                if (m_targetTag == "enemy")
                {
                    transform.LookAt(m_target.position + new Vector3(0.0f, 8.0f, 0.0f));
                }
                else if (m_targetTag == "EnemyUnmannedPlane")
                {
                    transform.LookAt(m_target.position);
                }
                else if (m_targetTag == "EnemyRobot")
                {
                    transform.LookAt(m_target.position + new Vector3(0.0f, 5.0f, 0.0f));
                }
                float distance = Vector3.Distance(transform.position, m_target.transform.position);
                // The field of view shrinks with distance: at 100 units it is 964.3 / 100 + 1.3 =
                // 10.943 degrees, and at 50 units it is 20.586.
                this.GetComponent<Camera>().fieldOfView = 964.3f / distance + 1.3f;
            }

        }
    }

    

    /********************************************************************************
     *  名称： SetCameraFollow()
     *	功能：设置摄像机跟随目标
     ********************************************************************************/
    public void SetCameraFollow(Transform target)
    {
        m_isLookAtTarget = false;
        m_target = target;
        // 保存当前状态
        m_tempQuaternion = this.transform.rotation;
        m_tempFieldFOfView = this.GetComponent<Camera>().fieldOfView;
        // 获取摄像机目标的标签
        m_targetTag = m_target.tag;
    }


    /********************************************************************************
     *  名称： RecoverCamerFollow()
     *	功能：恢复摄像机跟随状态
     ********************************************************************************/
    public void RecoverCamerFollow(Transform target)
    {
        m_target = target;
        m_isLookAtTarget = false;
        this.GetComponent<Camera>().fieldOfView = m_tempFieldFOfView;
        this.transform.rotation = m_tempQuaternion;
    }

    public void SetCameraPosition()
    {
        // Puts the camera 9 units above and 10 units back along world z from the target, pitched
        // down 18 degrees, whatever way the target faces.
        transform.position = m_target.position + new Vector3(0.0f, 9.0f, -10.0f);
        transform.rotation = Quaternion.Euler(18.0f, 0.0f, 0.0f);
    }
}
