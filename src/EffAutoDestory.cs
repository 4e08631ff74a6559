/*
 * Destroys an effect object after a countdown armed by TryDestory. Its particle emission stops
 * once, when the time left falls to secParticleFadeMin.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffAutoDestory: MonoBehaviour
{
    public float secShow = 0;
    public float secShowMax = 0;
    public float secParticleFadeMin;
    public List<ParticleSystem> pss;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void StopPS( ) {
        foreach (var p in pss)
        {
            var emission = p.emission;
            emission.enabled = false;
        }
    }
    public void TryDestory()
    {
        secShow = secShowMax;
    }

    // Update is called once per frame
    void Update()
    {
        if (secShow > 0)
        {
            // For example, with a max of 3 and a fade of 1, emission stops with about 1 s left,
            // and the object is destroyed once no more than one frame's time remains.
            if (secShow > Time.deltaTime)
            {
                secShow -= Time.deltaTime;
            }
            else
            {
                Destroy(this.gameObject);
            }
            if (secShow <= secParticleFadeMin)
            {
                //停止PS create
                StopPS();
                secParticleFadeMin = -1;
            }
        }
    }
}
