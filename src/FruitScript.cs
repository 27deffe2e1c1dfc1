/*
 * Holds the state of one spawned fruit or bottle and drives its look when hit. Awake loads the
 * Effect prefab from Resources and attaches it as a child, so SetData or SetDataNew, called by the
 * spawner after instantiation, can hand that effect its data. BeanShooted handles the old rules
 * and BeanShootedNew2 the new ones. Each marks the object as shot, releases its Rigidbody
 * constraints, gives the parts their own physics, clears the effect, then plays juice or destroys
 * the object depending on its type. hasBeenShoot is also read by SetFrozen and
 * FruitDestoryCollider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class FruitScript : MonoBehaviour
{
    private FruitEffect effect;
    private FruitData mData;

    /// <summary>
    /// Set once a hit is processed. FruitDestoryCollider reports only unshot objects to DropFruit,
    /// and SetFrozen skips the frozen effect for shot ones.
    /// </summary>
    public bool hasBeenShoot;

    private FruitEntercontroller.FruitName mName;

    void Awake()
    {
        InitEffect();
    }

    void InitEffect()
    {
        GameObject newEffect = Instantiate(Resources.Load("Fruit/Prefabs/Effect")) as GameObject;
        newEffect.transform.SetParent(transform);
        newEffect.transform.localScale = Vector3.one;
        newEffect.transform.localPosition = Vector3.zero;
        effect = newEffect.GetComponent<FruitEffect>();
    }
    /// <summary>
    /// 设置当前水果类型，并设置特效
    /// </summary>
    public void SetData(FruitData pData, FruitEntercontroller.FruitName name)
    {
        mName = name;
        mData = pData;
        effect.SetData(name, pData.type);
        effect.AddCircleEffect();
    }

    public FruitData GetData()
    {
        return mData;
    }

    public void BeanShooted()
    {
        hasBeenShoot = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        // Each direct child tagged Untagged gets its own Rigidbody and a BoxCollider of size 2, so
        // the parts fall separately.
        for(int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).tag.Equals("Untagged"))
            {
                transform.GetChild(i).gameObject.AddComponent<Rigidbody>();
                transform.GetChild(i).gameObject.AddComponent<BoxCollider>().size = Vector3.one * 2;
            }
        }
        effect.ClearEffect();
        // Types 0, 1, 3, 4 and 9 play juice and type 2 is destroyed at once; any other type stays
        // in the scene without juice.
        if (mData.type == 0 || mData.type == 1 || mData.type == 3 || mData.type == 4 || mData.type == 9)
        {
            effect.PlayJuice();
        }
        if (mData.type == 2)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator Wait(float second,System.Action action)
    {
        yield return new WaitForSeconds(second);

        action();
    }

    /// <summary>
    /// Freezing locks position and rotation. Unfreezing sets the constraints to None, which also
    /// drops any constraints the prefab started with.
    /// </summary>
    public void SetFrozen(bool value)
    {
        if (value)
        {
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            if (!hasBeenShoot)
            {
                effect.Frozen();
            }
        }
        else
        {
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
    }

    public FruitEntercontroller.FruitName GetName()
    {
        return mName;
    }

    public void SetDataNew(FruitData pData, FruitEntercontroller.FruitName name)
    {
        this.mName = name;
        mData = pData;
        effect.SetFruitDataNew(pData);
        
        effect.SetFruitDataNameNew(name);
        effect.AddCircleEffectNew();
    }

    public void BeanShootedNew()
    {
        BeanShootedNew2();
    }

    public void BeanShootedNew2()
    {
        hasBeenShoot = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        if (FruitController.gameFrom == FruitController.GameFrom.fruit)
        {
            Debug.Log("mData.newFruitType" + mData.newFruitType);
            // Type 4 and types 6 and up get no pieces here and are destroyed further down.
            if (mData.newFruitType == 4 || mData.newFruitType >= 6)
            {
                
            }
            else if (mData.newFruitType == 5)
            {
                //烂菠萝
                for (int i = 0; i < transform.childCount; i++)
                {
                   
                    if (transform.GetChild(i).tag.Equals("Untagged"))
                    {
                        transform.GetChild(i).gameObject.AddComponent<Rigidbody>();
                        transform.GetChild(i).gameObject.AddComponent<BoxCollider>().size = Vector3.one * 2;
                    }
                }
            }
            else
            {
                // Types 0 to 3 expect child 0 to be the whole model and child 1 the hidden pieces.
                // Destroy is deferred to the end of the frame, so index 1 still points at the
                // pieces after this call.
                Transform whole = transform.GetChild(0);
                Destroy(whole.gameObject);
                Transform pieces = transform.GetChild(1);
                pieces.gameObject.SetActive(true);
                for (int i = 0; i < pieces.childCount; i++)
                {
                    Transform piece = transform.GetChild(1).GetChild(i);
                    if (piece.tag.Equals("Untagged"))
                    {
                        piece.gameObject.AddComponent<Rigidbody>();
                        piece.gameObject.AddComponent<BoxCollider>().size = Vector3.one;

                        // Each piece shrinks to nothing over one second while it falls.
                        piece.DOScale(0, 1);
                    }
                }
            }

        }
        else
        {
            // In bottle mode every Untagged direct child is split off with its own physics,
            // whatever the bottle type.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).tag.Equals("Untagged"))
                {
                    transform.GetChild(i).gameObject.AddComponent<Rigidbody>();
                    transform.GetChild(i).gameObject.AddComponent<BoxCollider>().size = Vector3.one * 2;
                }
            }
        }
        effect.ClearEffect();
        if (FruitController.gameFrom == FruitController.GameFrom.fruit)
        {
            if (mData.newFruitType == 0 || mData.newFruitType == 1 || mData.newFruitType == 2 || mData.newFruitType == 3 || mData.newFruitType == 5)
            {
                effect.PlayJuiceNew();
            }
            if (mData.newFruitType == 4 || mData.newFruitType >= 6)
            {
                Destroy(gameObject);
            }
            
        }
        else
        {
            // Bottle types 0 to 3 and 6 stay in the scene after the hit; every other bottle type
            // is destroyed.
            if (mData.newBottleType == 0 || mData.newBottleType == 1 || mData.newBottleType == 2 || mData.newBottleType == 3 || mData.newBottleType == 6)
            {

            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
