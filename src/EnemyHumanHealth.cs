/*
 * Gives human enemies their death and hit reactions by overriding EnemyHealth's hooks. Both death
 * paths stop and hide the gun and may schedule the next enemy spawn. They report the death to
 * SceneManager and disable animation, navigation, movement and shooting. Then they switch the
 * bones to ragdoll, push them, and destroy the object after 3 seconds. A hit that can be survived
 * goes ragdoll briefly and then hands the body back to the animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHumanHealth : EnemyHealth
{
    public AudioSource m_deadAudio;
    // 被杀死需要的函数
    // force：子弹的推力
    // rigid：子弹的刚体
    // position：子弹碰撞位置
    public override void EnemyDead( Vector3 force,Rigidbody rigid,Vector3 position)
    {
        m_deadAudio.Play();
        EnemyShoot shoot = GetComponent<EnemyShoot>();
        shoot.m_isShoot = false;
        shoot.HideGun();
        Transform info = GetComponent<EnemyMovement>().GetInfo();
        // 添加杀死敌人出兵的代码
        EnemyStartPosition startPosition = info.GetComponent<EnemyStartPosition>();
        if (startPosition.m_isDeathToGenerateNextEnemy)
        {
            // The coroutine is started on SceneManager, so the delayed spawn still runs after this
            // object is destroyed.
            SceneManager.Instance.StartCoroutine(SceneManager.Instance.GenerateNextEnemy(startPosition.m_afterDeathTimeToGenerateEnemy, startPosition.m_deathEnemy));          
        }
        SceneManager.Instance.EnemyDeathReceiver(info, transform);
        transform.GetComponent<Animator>().enabled = false;
        transform.GetComponent<NavMeshAgent>().enabled = false;
        transform.GetComponent<EnemyMovement>().enabled = false;
        transform.GetComponent<EnemyShoot>().enabled = false;
        // The ragdoll comes first because a kinematic rigidbody ignores AddForceAtPosition. That
        // matters when rigid is one of the bones it frees.
        StartRagdoll();
        rigid.AddForceAtPosition(force, position);
        Destroy(gameObject, 3);    //3秒后删除物体
    }

    public override void EnemyDeadShake(Vector3 force, Rigidbody rigid, Vector3 position)
    {
        rigid.AddForceAtPosition(force, position);
    }

    public override void EnemyShake(Vector3 force, Rigidbody rigid, Vector3 position)
    {
        GetComponent<Animator>().enabled = false;
        // StartCoroutine runs Shake up to its first yield at once, so the bones are already
        // dynamic when the force below lands.
        StartCoroutine(Shake());
        rigid.AddForceAtPosition(force, position);
    }

    private void StartRagdoll()
    {
        Transform[] bones = transform.GetComponent<EnemyMovement>().GetMyBones();
        for (int i = 0; i < bones.Length; i++)
        {
            if (bones[i].collider)
            {
                bones[i].collider.isTrigger = false;
            }
            if (bones[i].rigidbody)
            {
                bones[i].rigidbody.isKinematic = false;
            }
        }
    }

    IEnumerator Shake()
    {
        StartRagdoll();             // 激活 拉平
        yield return new WaitForSeconds(0.2f);
        // After 0.2 seconds the animator takes back over only if the enemy was not killed in the
        // meantime. A death in that window keeps the ragdoll.
        if (!m_isDead)
        {
            m_shoot.StopAnimAndDestroyRedLine();
            GetComponent<EnemyMovement>().EndRagdoll();        // 关闭拉平，恢复起来
            GetComponent<Animator>().enabled = true;
        }
    }

    public override void ExplodeDead(float power, Vector3 explodePosition, float radius) //爆炸致死
    {
        EnemyShoot shoot = GetComponent<EnemyShoot>();
        shoot.m_isShoot = false;
        shoot.HideGun();
        Transform info = GetComponent<EnemyMovement>().GetInfo();
        // 添加杀死敌人出兵的代码
        EnemyStartPosition startPosition = info.GetComponent<EnemyStartPosition>();
        if (startPosition.m_isDeathToGenerateNextEnemy)
        {
            SceneManager.Instance.StartCoroutine(SceneManager.Instance.GenerateNextEnemy(startPosition.m_afterDeathTimeToGenerateEnemy, startPosition.m_deathEnemy));
        }
        SceneManager.Instance.EnemyDeathReceiver(info, transform);
        transform.GetComponent<Animator>().enabled = false;
        transform.GetComponent<NavMeshAgent>().enabled = false;
        transform.GetComponent<EnemyMovement>().enabled = false;
        transform.GetComponent<EnemyShoot>().enabled = false;
        StartRagdoll();
        BlowUp(power, explodePosition,0);
        Destroy(gameObject, 3);    //3秒后删除物体

    }

    public override void ExplodeTwice(float power, Vector3 explodePosition, float radius)     //爆炸没有致死
    {
        BlowUp(power, explodePosition, 0);
    }

    private void BlowUp(float power, Vector3 explodePosition,float radius) //爆炸推动力
    {
        Transform[] bones = transform.GetComponent<EnemyMovement>().GetMyBones();
        for (int i = 0; i < bones.Length; i++)
        {
            if (bones[i].rigidbody)
            {
                // With radius 0, AddExplosionForce applies full power whatever the distance from
                // explodePosition. The upwards modifier of 3 lifts the bones as if the blast came
                // from below.
                bones[i].rigidbody.AddExplosionForce(power, explodePosition, radius,3.0f);
            }
        }
    }
}
