/*
 * Scales its game object with LeanTween from unit scale to pulsateTo and back, each leg taking
 * time seconds. playAnim runs one pulse, playAnimEndless loops pulses back to back, and
 * playWithDelay starts one pulse every two seconds while the component stays active and enabled.
 */
using UnityEngine;
using System.Collections;

public class Pulsate : MonoBehaviour {

    public Vector3 pulsateTo;

    public float time=0.2f;


	// Use this for initialization
	void Start () {
    }

    public void playAnim()
    {
        if(isActiveAndEnabled)
               StartCoroutine(pulsateAnim());
    }

    public void playAnimEndless()
    {
        // Starts from unit scale whatever size a stopped loop left behind.
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        // Stopping by name first keeps one endless loop running per call.
        StopCoroutine("endless");
        StartCoroutine("endless");
    }

    IEnumerator endless()
    {
      
        LeanTween.scale(gameObject, pulsateTo, time);

        yield return new WaitForSeconds(time);

        LeanTween.scale(gameObject, new Vector3(1, 1, 1), time);

        yield return new WaitForSeconds(time);
        
        // One cycle lasts twice time, 0.4 s at the default. It restarts by name, so that
        // playAnimEndless stops it.
        StartCoroutine("endless");

    }

    IEnumerator pulsateAnim()
    {
        LeanTween.scale(gameObject, pulsateTo, time);

        yield return new WaitForSeconds(time);

        LeanTween.scale(gameObject,new Vector3(1,1,1),time);

    }

    public void playWithDelay()
    {
        if (isActiveAndEnabled)
            StartCoroutine(pulsateWithDelay());
    }
    
    IEnumerator pulsateWithDelay()
    {
        if (isActiveAndEnabled)
            StartCoroutine(pulsateAnim());

        // The pulse is not awaited, so pulses start 2 s apart; at the default 0.4 s pulse, the
        // object rests 1.6 s between them.
        yield return new WaitForSeconds(2f);

        if (isActiveAndEnabled)
            StartCoroutine(pulsateWithDelay());

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
