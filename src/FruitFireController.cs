/*
 * Turns trigger and reload input into shots from a magazine of eight rounds. Start installs the
 * shoot and reload callbacks on BluetothHelp.instance and clears its forward and retreat
 * callbacks. In the editor, Update gives the left and right mouse buttons the same behaviour. A
 * shot is skipped while time is paused, while FruitController.stopShooting is set, or in bottle
 * mode when controller.beforeCount is zero or less. loadedZidan is the shared round count: firing
 * lowers it and reloading refills it to eight.
 */
using UnityEngine;

public class FruitFireController : MonoBehaviour
{
    public FruitBullet bullet;
    public FruitAudio fAudio;
    public FruitController controller;

    /// <summary>
    /// The input handlers keep this between 0 and 8; SetLoadedZidan can set any value.
    /// </summary>
    private int loadedZidan = 8;
    // Use this for initialization
    void Start()
    {
        BluetothHelp.instance.shootAction = (isShoot) =>
        {
            if (isShoot)
            {
                if (Time.timeScale == 0)
                {
                    return;
                }
                if (FruitController.stopShooting)
                {
                    return;
                }
                if (FruitController.gameFrom == FruitController.GameFrom.bottle && controller.beforeCount <= 0)
                {
                    return ;
                }
                // With an empty magazine no bullet is spawned and the count stays 0 after the
                // clamp, so fruit mode shows "0/∞"; a shot fired from 8 shows "7/∞".
                if (loadedZidan > 0)
                    Fire();
                loadedZidan--;
                if (loadedZidan <= 0) loadedZidan = 0;
                if (FruitController.gameFrom == FruitController.GameFrom.fruit)
                    controller.UpdateZidanUI(loadedZidan + "/∞");
            }

        };
        // Reload ignores stopShooting and beforeCount. In bottle mode it reports the rounds
        // actually refilled, so 3 loaded gives ReloadBottleZidan(5).
        BluetothHelp.instance.sunandsteelAction = () =>
        {
            if (Time.timeScale == 0)
            {
                return;
            }
            if (FruitController.gameFrom == FruitController.GameFrom.fruit)
                controller.UpdateZidanUI(8 + "/∞");
            else
                controller.ReloadBottleZidan(8 - loadedZidan);

            loadedZidan = 8;
            fAudio.PlayReload();
        };
        BluetothHelp.instance.forwardAction = null;
        BluetothHelp.instance.retreatAction = null;
    }

    public void SetLoadedZidan(int count)
    {
        loadedZidan = count;
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (FruitController.stopShooting)
                {
                    return;
                }
                if (Time.timeScale == 0)
                {
                    return;
                }
                if (FruitController.gameFrom == FruitController.GameFrom.bottle && controller.beforeCount <= 0)
                {
                    return;
                }
                if (loadedZidan > 0)
                    Fire();
                loadedZidan--;
                if (loadedZidan <= 0) loadedZidan = 0;
                if (FruitController.gameFrom == FruitController.GameFrom.fruit)
                    controller.UpdateZidanUI(loadedZidan + "/∞");
            }
            else if (Input.GetMouseButtonDown(1))
            {
                if (Time.timeScale == 0)
                {
                    return;
                }
                if (FruitController.gameFrom == FruitController.GameFrom.fruit)
                    controller.UpdateZidanUI(8 + "/∞");
                else
                    controller.ReloadBottleZidan(8 - loadedZidan);
                loadedZidan = 8;
                fAudio.PlayReload();
            }
        }
    }
    /// <summary>
    /// Clones the bullet template under the template's own parent at the local origin and fires the
    /// clone, so the template stays in place for the next shot.
    /// </summary>
    private void Fire()
    {
        Debug.Log("FruitController.stopShooting" + FruitController.stopShooting);
        fAudio.PlayShoot();
        GameObject tempBullet = Instantiate(bullet.gameObject);
        tempBullet.transform.SetParent(bullet.transform.parent);
        tempBullet.transform.localPosition = Vector3.zero;
        tempBullet.GetComponent<FruitBullet>().Fire();
    }
}
