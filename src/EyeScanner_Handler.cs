/*
 * Runs a timed eye-scan animation that ends in a random grant or denial. startScanner shows the
 * scanning objects and starts a coroutine that waits six seconds and then draws a number. A grant
 * hides the whole object after two seconds; a denial hides the result after two seconds and brings
 * back the scan button for another try.
 */
using UnityEngine;
using System.Collections;

public class EyeScanner_Handler : MonoBehaviour {
    public GameObject scannerButton,scannerBar,scanBlinker,scannerLookAt,scanningEye,accessType;
    public int randomAccessUpperLimit, randmoAccessLowerLimit;
    public Sprite accessGranted, accessDenied;


    public void startScanner()
    {
        scannerButton.SetActive(false);
        scanBlinker.SetActive(true);
        scannerBar.SetActive(true);
        scannerLookAt.SetActive(true);
        StartCoroutine(delayedEyeConfirm());
    }
	
	IEnumerator delayedEyeConfirm()
    {
        
        scanningEye.SetActive(true);        
        // The scan visuals stay on for six seconds before the result is shown.
        yield return new WaitForSeconds(6f);
        scanningEye.SetActive(false);
        accessType.SetActive(true);
        // The integer overload of Random.Range includes the first field and excludes the second;
        // any result below 2 grants access.
        int randomEyeScanner = Random.Range(randomAccessUpperLimit, randmoAccessLowerLimit);
        if (randomEyeScanner < 2)
        {
            accessType.GetComponent<UnityEngine.UI.Image>().sprite = accessGranted;
            scanBlinker.SetActive(false);
            scannerLookAt.SetActive(false);
            accessApproved();
            
        }
        else
        {
            scanBlinker.SetActive(false);
            scannerLookAt.SetActive(false);
            accessType.GetComponent<UnityEngine.UI.Image>().sprite = accessDenied;
            StartCoroutine(delayedDenied());
        }
    }

    IEnumerator delayedDenied()
    {
        yield return new WaitForSeconds(2f);
        accessType.SetActive(false);
        // Showing the button again lets the player start a new scan.
        scannerButton.SetActive(true);
    }

    void accessApproved()
    {
        StartCoroutine(delayedApproved());
    }
    IEnumerator delayedApproved()
    {     
        yield return new WaitForSeconds(2f);
        // On success the whole scanner object is hidden, which also ends any coroutine still
        // running on it.
        this.gameObject.SetActive(false);
    }



}
