/*
 * Grows the bullet, holds it, and shrinks it back over existingTime in total. Four doublings at
 * existingTime/16 each bring it to 16 times its scale, it holds for existingTime/2, and then four
 * halvings return it to the start. monsterAIBlue sets existingTime right after Instantiate, and
 * Start runs later, so the coroutine uses that value. With 0.5, each step is 0.03125 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class blueBulletAI : MonoBehaviour
{
    public float existingTime = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("bigging");
    }

    IEnumerator bigging()
    {
        yield return new WaitForSeconds(existingTime / 16);
        gameObject.transform.localScale *= 2;
        yield return new WaitForSeconds(existingTime / 16);
        gameObject.transform.localScale *= 2;
        yield return new WaitForSeconds(existingTime / 16);
        gameObject.transform.localScale *= 2;
        yield return new WaitForSeconds(existingTime / 16);
        gameObject.transform.localScale *= 2;
        yield return new WaitForSeconds(existingTime / 2);
        gameObject.transform.localScale /= 2;
        yield return new WaitForSeconds(existingTime / 16);
        gameObject.transform.localScale /= 2;
        yield return new WaitForSeconds(existingTime / 16);
        gameObject.transform.localScale /= 2;
        yield return new WaitForSeconds(existingTime / 16);
        gameObject.transform.localScale /= 2;
        yield return new WaitForSeconds(existingTime / 16);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
