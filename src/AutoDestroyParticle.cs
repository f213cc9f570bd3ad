/*
 * Destroys its GameObject on the first Update where its ParticleSystem reports no live particles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
/// <summary>
/// 自动销毁粒子
/// </summary>
public class AutoDestroyParticle : MonoBehaviour
{
    void Update()
    {
        if (!GetComponent<ParticleSystem>().IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
