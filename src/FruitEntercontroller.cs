/*
 * Spawns the fruits and bottles that fly into the scene and launches them. CreateEnterObject and
 * CreateEnterObjectNew read the static FruitController.gameFrom to choose the fruit or bottle
 * path. The old path picks a prefab from FruitData.type; the new path picks one from newFruitType
 * or newBottleType. Each path instantiates the prefab, records its FruitScript in a list, parents
 * it under fruitParent and hands the script its data and a FruitName. It then calls
 * SetPositionAndAddForce, which places the object at one of six entry points and pushes it with a
 * force that depends on the main camera's yaw.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class FruitEntercontroller : MonoBehaviour
{
    /// <summary>
    /// The old fruit path maps a random prefab index straight to the enum value at that position,
    /// so reordering the first members changes which name each normalFruits index gets.
    /// </summary>
    public enum FruitName
    {
        Apple_01, //苹果
        Apple_02, //绿苹果
        coconut_01, //椰子
        Kiwi, //猕猴桃
        Lemon_01,//青柠 
        Lemon_02, //柠檬
        Orange_01, //橙子
        Pear,//梨
        Pineapple, //菠萝
        Pomegranate, //石榴
        Strawberry, //草莓
        watermelon, //西瓜
        Special,//特殊水果

        Bottle_Cola01,
        Bottle_Cola02,
        Bottle_Gas01,
        Bottle_Gas02,
        Bottle_Glass,
        Bottle_Milk,
        Bottle_Time,
        BadPineApple,
    }
    /// <summary>
    /// Prefabs for the old fruit rules; index 2 is reached only by type 4, because the random pick
    /// in CreateFruit never keeps 2.
    /// </summary>
    public GameObject[] normalFruits;
    public GameObject[] normalBottles;
    public GameObject forzenBottle;
    public GameObject timeBottle;
    public GameObject[] gasBottles;
    public GameObject fruitParent;
    public GameObject specialFruit;
    /// <summary>
    /// Six entry points: positions 0 to 2 (Left, Left1, Left2) use the left-side force, and 3 to 5
    /// (Right, Right1, Right2) use the mirrored right-side force.
    /// </summary>
    public Transform enterPositionLeft;
    public Transform enterPositionRight;

    public Transform enterPositionLeft1;
    public Transform enterPositionLeft2;
    public Transform enterPositionRight1;
    public Transform enterPositionRight2;

    //新规则玩
    public GameObject[] newFruitNormals;
    /// <summary>
    /// Only indices 0 to 2 get distinct names in CreateFruitNew; any further prefab keeps the
    /// default Apple_01.
    /// </summary>
    public GameObject[] newFruitSpecials;
    public GameObject[] newFruitXiyou;
    public GameObject newFruitPoisonCoconut;
    public GameObject newFruitZhadan;
    public GameObject newFruitLanBoluo;
    public GameObject newFruitXiaoyu;
    public GameObject newFruitHudun;
    public GameObject newFruitJieduji;
    public GameObject newFruitSiyecao;
    public GameObject newFruitTime;

    /// <summary>
    /// Needs at least four prefabs, since newBottleType 0 to 3 index it directly.
    /// </summary>
    public GameObject[] newBottleNormals;
    public GameObject newBottleZhadan;
    public GameObject newBottleDuyaoping;
    public GameObject newBottleShizhong;
    public GameObject newBottleXiaoyu;

    /// <summary>
    /// Every spawned FruitScript, added on creation and removed only through DestroyFruit.
    /// </summary>
    private List<FruitScript> fruits = new List<FruitScript>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Copies only the camera's yaw, keeping this object's own pitch and roll, so this spawner
        // turns with the camera's heading.
        Vector3 ea = transform.eulerAngles;
        ea.y = Camera.main.transform.eulerAngles.y;
        transform.eulerAngles = ea;
    }

    public FruitScript CreateEnterObject(FruitData data,int position)
    {
        if (FruitController.gameFrom == FruitController.GameFrom.fruit)
        {
            return CreateFruit(data,position);
        }
        else
        {
            return CreateBottle(data,position);
        }
    }

    /// <summary>
    /// Type 2 always spawns specialFruit at entry point 1, whatever position was passed in. Types
    /// 0, 1, 3 and 9 spawn a random normal fruit, and type 4 always spawns normalFruits[2]. Any
    /// other type leaves newObj null, so the GetComponent call after the switch throws.
    /// </summary>
    private FruitScript CreateFruit(FruitData data,int position)
    {
        GameObject newObj = null;
        FruitName name = FruitName.Special;
        int index = 0;
        switch (data.type)
        {
            case 2:
                newObj = Instantiate(specialFruit);
                position = 1;
                break;
            case 0:
            case 1:
            case 3:
            case 9:
                index = Random.Range(0, normalFruits.Length);
            
                // Turns a roll of 2 into 0, so prefab 0 gets double weight. With five prefabs,
                // rolls 0 and 2 both give prefab 0 (2 in 5), while 1, 3 and 4 each give 1 in 5.
                if (index == 2)index = 0;
                newObj = Instantiate(normalFruits[index]);
                // Takes the enum member at the same position as the prefab index: 0 gives
                // Apple_01, 1 Apple_02, 3 Kiwi, 4 Lemon_01.
                name = (FruitName)System.Enum.GetValues(typeof(FruitName)).GetValue(index);
                
                break;
            case 4:
                index = 2;
                newObj = Instantiate(normalFruits[index]);
                name = (FruitName)System.Enum.GetValues(typeof(FruitName)).GetValue(index);
               
                break;
        }
        newObj.GetComponent<FruitScript>().SetData(data, name);
        fruits.Add(newObj.GetComponent<FruitScript>());
        newObj.transform.SetParent(fruitParent.transform);
        

        SetPositionAndAddForce(data,newObj, position); 
        newObj.GetComponent<Transform>().DOLocalRotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)), 1);
        return newObj.GetComponent<FruitScript>();
    }

    /// <summary>
    /// Old bottle rules: type 2 spawns specialFruit at entry 1, types 5 and 10 a random normal
    /// bottle, 6 the frozen bottle, 7 the time bottle and 8 the first gas bottle. Any other type
    /// leaves newObj null, and the next line throws.
    /// </summary>
    private FruitScript CreateBottle(FruitData data, int position)
    {
        GameObject newObj = null;

        FruitName name = FruitName.Special;
        int index = 0;
        switch (data.type)
        {
            case 2:
                newObj = Instantiate(specialFruit);
                position = 1;
                break;
            case 10:
            case 5:
                index = Random.Range(0, normalBottles.Length);
                newObj = Instantiate(normalBottles[index]);
                // Only indices 0 and 1 get their own names; every index from 2 upward is named
                // Bottle_Milk.
                if(index == 0)
                {
                    name = FruitName.Bottle_Cola01;
                }
                else if(index == 1)
                {
                    name = FruitName.Bottle_Glass;
                }
                else
                {
                    name = FruitName.Bottle_Milk;
                }
                break;
            case 6:
                newObj = Instantiate(forzenBottle);
                name = FruitName.Bottle_Cola02;
                break;
            case 7:
                newObj = Instantiate(timeBottle);
                name = FruitName.Bottle_Time;
                break;
            case 8:
                newObj = Instantiate(gasBottles[0]);
                name = FruitName.Bottle_Gas01;
                break;
        }
        newObj.GetComponent<FruitScript>().SetData(data, name);
        fruits.Add(newObj.GetComponent<FruitScript>());
        newObj.transform.SetParent(fruitParent.transform);

        SetPositionAndAddForce(data,newObj, position);
        newObj.GetComponent<Transform>().DOLocalRotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)), 1);
        return newObj.GetComponent<FruitScript>();
    }

    /// <summary>
    /// Same fruit-or-bottle split as CreateEnterObject, but for the new rules, which read
    /// newFruitType and newBottleType instead of type.
    /// </summary>
    public FruitScript CreateEnterObjectNew(FruitData data, int position)
    {
        if (FruitController.gameFrom == FruitController.GameFrom.fruit)
        {
            return CreateFruitNew(data, position);
        }
        else
        {
            return CreateBottleNew(data, position);
        }
    }

    /// <summary>
    /// Selects the prefab by newBottleType 0 to 7; values outside that range leave newObj null and
    /// fail at the first GetComponent. Every bottle gets the name Bottle_Cola01, and FruitScript's
    /// hit handling reads newBottleType instead of the name.
    /// </summary>
    private FruitScript CreateBottleNew(FruitData data, int position)
    {
        GameObject newObj = null;
        switch (data.newBottleType)
        {
            case 0:
                newObj = Instantiate(newBottleNormals[0]);
                break;
            case 1:
                newObj = Instantiate(newBottleNormals[1]);
                break;
            case 2:
                newObj = Instantiate(newBottleNormals[2]);
                break;
            case 3:
                newObj = Instantiate(newBottleNormals[3]);
                break;
            case 4:
                newObj = Instantiate(newBottleZhadan);
                break;
            case 5:
                newObj = Instantiate(newBottleDuyaoping);
                break;
            case 6:
                newObj = Instantiate(newBottleShizhong);
                break;
            case 7:
                newObj = Instantiate(newBottleXiaoyu);
                break;
        }
        fruits.Add(newObj.GetComponent<FruitScript>());
        newObj.transform.SetParent(fruitParent.transform);

        // Unlike the old path, the object is launched before SetDataNew hands the effect its data.
        SetPositionAndAddForce(data, newObj, position);
        
        newObj.GetComponent<FruitScript>().SetDataNew(data, FruitName.Bottle_Cola01);
        return newObj.GetComponent<FruitScript>();
    }

    /// <summary>
    /// name starts as Apple_01 and keeps that value for newFruitType 4 and 8 to 11, and for normal
    /// prefab indices above 6.
    /// </summary>
    private FruitScript CreateFruitNew(FruitData data, int position)
    {
        GameObject newObj = null;

        FruitName name = FruitName.Apple_01;
        int index = 0;
        switch (data.newFruitType)
        {
            case 0:
                //普通水果
                index = Random.Range(0, newFruitNormals.Length);

                newObj = Instantiate(newFruitNormals[index]);
                // Fixed mapping from prefab slot to name: 0 Pineapple, 1 watermelon, 2 Apple_01, 3
                // Apple_02, 4 Lemon_01, 5 Lemon_02, 6 Orange_01.
                if(index == 0)
                {
                    name = FruitName.Pineapple;
                }else if(index == 1)
                {
                    name = FruitName.watermelon;
                }else if(index == 2)
                {
                    name = FruitName.Apple_01;
                }else if(index == 3)
                {
                    name = FruitName.Apple_02;
                }else if(index == 4)
                {
                    name = FruitName.Lemon_01;
                }else if(index == 5)
                {
                    name = FruitName.Lemon_02;
                }else if(index == 6)
                {
                    name = FruitName.Orange_01;
                }
                break;
            case 1:
                //特殊水果
                index = Random.Range(0, newFruitSpecials.Length);
                newObj = Instantiate(newFruitSpecials[index]);
                if(index == 0)
                {
                    name = FruitName.Pear;
                }else if(index == 1)
                {
                    name = FruitName.Kiwi;
                }
                else if(index == 2)
                {
                    name = FruitName.Pomegranate;
                }
                break;
            case 2:
                //稀有水果
                index = Random.Range(0, newFruitXiyou.Length);
                newObj = Instantiate(newFruitXiyou[index]);
                // Every rare prefab shares the Strawberry name, whichever index was rolled.
                name = FruitName.Strawberry;
                break;
            case 3:
                //有毒的椰子
                newObj = Instantiate(newFruitPoisonCoconut);
                name = FruitName.coconut_01;
                break;
            case 4:
                //炸弹
                newObj = Instantiate(newFruitZhadan);
                break;
            case 5:
                //烂菠萝
                newObj = Instantiate(newFruitLanBoluo);
                name = FruitName.BadPineApple;
                break;
            // Types 6 and 7 spawn the same prefab, and both override the position to entry point 1
            // (enterPositionLeft1).
            case 6:
                newObj = Instantiate(newFruitXiaoyu);
                position = 1;
                break;
            case 7:
                newObj = Instantiate(newFruitXiaoyu);
                position = 1;
                break;
            case 8:
                //护盾
                newObj = Instantiate(newFruitHudun);
                break;
            case 9:
                //解毒剂
                newObj = Instantiate(newFruitJieduji);
                break;
            case 10:
                //四叶草
                newObj = Instantiate(newFruitSiyecao);
                break;
            case 11:
                //时间
                newObj = Instantiate(newFruitTime);
                break;
        }
        fruits.Add(newObj.GetComponent<FruitScript>());
        newObj.transform.SetParent(fruitParent.transform);

        SetPositionAndAddForce(data, newObj, position);
        
        newObj.GetComponent<FruitScript>().SetDataNew(data, name);
        return newObj.GetComponent<FruitScript>();
    }

    /// <summary>
    /// Only unregisters the script from the list; the GameObject itself is not destroyed here.
    /// </summary>
    public void DestroyFruit(FruitScript fruit)
    {
        fruits.Remove(fruit);
    }

    //根据摄像机的角度计算发射速度
    private void SetPositionAndAddForce(FruitData data, GameObject newObj, int position)
    {
        // The base speeds are integer rolls, because Random.Range with int arguments excludes the
        // maximum: x is 18 to 24, y is 20 to 27, or 23 to 30 outside fruit mode.
        float xSpeed=Random.Range(18,25);
        // rightXSpeed and rightZSpeed feed only positions 3 to 5; the left entry points use xSpeed
        // and zSpeed.
        float rightXSpeed = xSpeed;
        float ySpeed = Random.Range(20, 28);
        if (FruitController.gameFrom != FruitController.GameFrom.fruit)
        {
            ySpeed = Random.Range(23, 31);
        }
        float zSpeed = 0;
        float rightZSpeed = 0;

        #region 计算速度

        // The camera yaw, in Unity's 0 to 360 range, picks one band below. Bands are tested in
        // ascending order, so the first upper bound the yaw is below wins. Each band sets the left
        // and right z speeds and adjusts the x speeds, so the launch direction shifts with the
        // camera's heading.
        float ea = Camera.main.transform.eulerAngles.y;

        if (ea < 10)
        {
            zSpeed = 0; rightZSpeed = 0; rightXSpeed = xSpeed;
        }
        else if (ea < 20)
        {
            zSpeed = -3; rightZSpeed = 6; xSpeed--; rightXSpeed = xSpeed;
        }
        else if (ea < 30)
        {
            zSpeed = -6; rightZSpeed = 9; xSpeed -= 2; rightXSpeed = xSpeed;
        }
        else if (ea < 40)
        {
            zSpeed = -10; rightZSpeed = 13; xSpeed -= 3.5f; rightXSpeed = xSpeed;
        }
        else if (ea < 50)
        {
            // Worked example at 45 degrees with an x roll of 20: xSpeed becomes 15, zSpeed -14 and
            // rightZSpeed 16. The left force is then (750, y*50, -700) and the right force (-750,
            // y*50, 800).
            zSpeed = -14; rightZSpeed = 16; xSpeed -= 5; rightXSpeed = xSpeed;
        }
        else if(ea < 60)
        {

            zSpeed = -15; rightZSpeed = 22; xSpeed -= 9; rightXSpeed = xSpeed;
        }
        else if (ea < 70)
        {
            zSpeed = -15; rightZSpeed = 22; xSpeed -= 12; rightXSpeed = xSpeed;
        }
        else if (ea < 80)
        {
            zSpeed = -15; rightZSpeed = 22; xSpeed -= 15; rightXSpeed = xSpeed;
        }
        else if (ea < 85)
        {
            zSpeed = -15; rightZSpeed = 27; xSpeed -= 17; rightXSpeed = xSpeed;
        }
        else if (ea < 95)
        {
            // Near 90 degrees the left x speed is zero, so nearly all of the horizontal push on
            // the left is along z.
            zSpeed = -17; rightZSpeed = 27; xSpeed = 0; rightXSpeed = xSpeed;
        }
        else if (ea < 100)
        {

            // From 95 degrees the x roll moves into z: with a roll of 20, zSpeed becomes -20 and
            // rightZSpeed 20. Both x speeds are replaced by small fixed values.
            zSpeed = -xSpeed;
            rightZSpeed = -zSpeed;
            xSpeed = 3;
            rightXSpeed = -3;
        }
        else if (ea < 105)
        {
            zSpeed = -xSpeed;
            rightZSpeed = -zSpeed;
            xSpeed = 0;
            rightXSpeed = -5;
        }
        else if (ea < 110)
        {
            zSpeed = -xSpeed;
            rightZSpeed = -zSpeed;
            xSpeed = -3;
            rightXSpeed = -5;
        }
        else if (ea < 120)
        {
            zSpeed = -xSpeed;
            rightZSpeed = -zSpeed;
            xSpeed = -6;
            rightXSpeed = -8;
        }
        else if (ea < 130)
        {
            zSpeed = -xSpeed;
            rightZSpeed = -zSpeed;
            xSpeed = -7;
            rightXSpeed = -14;
        }
        else if (ea < 140)
        {
            zSpeed = -xSpeed;
            rightZSpeed = -zSpeed;
            xSpeed = -8;
            rightXSpeed = -19;
        }
        else if (ea < 150)
        {
            // The +8 shrinks the z push: a roll of 20 gives zSpeed -12 and rightZSpeed 12.
            zSpeed = -xSpeed + 8;
            rightZSpeed = -zSpeed;
            xSpeed = -11;
            rightXSpeed = -20;
        }
        else if (ea < 160)
        {
            zSpeed = -xSpeed + 8;
            rightZSpeed = -zSpeed;
            xSpeed = -15;
            rightXSpeed = -25;
        }
        else if (ea < 170)
        {
            // Around 180 degrees the roll is negated, so a roll of 20 gives -20 on both sides.
            // This reverses the x direction relative to the 0 to 10 degree band.
            zSpeed = -12; rightZSpeed = 6; xSpeed = -xSpeed; rightXSpeed = xSpeed;
        }
        else if (ea < 175)
        {
            zSpeed = -8; rightZSpeed = 0; xSpeed = -xSpeed; rightXSpeed = xSpeed;
        }
        else if (ea < 185)
        {
            zSpeed = 0; rightZSpeed = 0; xSpeed = -xSpeed; rightXSpeed = xSpeed;
        }
        else if (ea < 190)
        {
            zSpeed = 0; rightZSpeed = -5; xSpeed = -xSpeed; rightXSpeed = xSpeed;
        }
        else if (ea < 200)
        {
            zSpeed = 3; rightZSpeed = -8; xSpeed = -xSpeed; rightXSpeed = xSpeed;
        }
        else if (ea < 200)
        {
            zSpeed = 6; rightZSpeed = -5; xSpeed = -xSpeed; rightXSpeed = xSpeed;
        }
        else if (ea < 210)
        {
            zSpeed = 6; rightZSpeed = -12; xSpeed = -xSpeed; rightXSpeed = xSpeed;
        }
        else if (ea < 220)
        {
            zSpeed = 8; rightZSpeed = -15; xSpeed = -xSpeed; rightXSpeed = xSpeed;
        }
        else if (ea < 230)
        {
            // Here xSpeed is the negated roll plus 5, so a roll of 20 gives -15.
            zSpeed = 10; rightZSpeed = -16; xSpeed = -xSpeed + 5; rightXSpeed = xSpeed;
        }
        else if (ea < 240)
        {
            zSpeed = 13; rightZSpeed = -20; xSpeed = -xSpeed + 5; rightXSpeed = xSpeed;
        }
        else if (ea < 250)
        {
            zSpeed = 15; rightZSpeed = -29; xSpeed = -xSpeed + 7; rightXSpeed = xSpeed;
        }
        else if (ea < 260)
        {
            zSpeed = 17; rightZSpeed = -29; xSpeed = -xSpeed + 12; rightXSpeed = xSpeed;
        }
        else if (ea < 270)
        {
            // Near 270 degrees the roll moves into z with the opposite sign to the 95 to 160
            // degree bands: a roll of 20 gives zSpeed 20 and rightZSpeed -20.
            zSpeed = xSpeed; rightZSpeed = -xSpeed; xSpeed = -5; rightXSpeed = 0;
        }
        else if (ea < 280)
        {
            zSpeed = xSpeed; rightZSpeed = -xSpeed; xSpeed = 0; rightXSpeed = 0;
        }
        else if (ea < 290)
        {
            zSpeed = xSpeed; rightZSpeed = -xSpeed; xSpeed = 0; rightXSpeed = 5;
        }
        else if (ea < 300)
        {
            zSpeed = xSpeed; rightZSpeed = -xSpeed; xSpeed = 5; rightXSpeed = 10;
        }
        else if (ea < 310)
        {
            // With a roll of 20, zSpeed becomes 12 and rightZSpeed -20, and the x speeds are fixed
            // at 8 and 17.
            zSpeed = xSpeed - 8; rightZSpeed = -xSpeed; xSpeed = 8; rightXSpeed = 17;
        }
        else if(ea < 320)
        {
            // From 310 degrees x is again the roll minus a shrinking amount, moving back toward
            // the pure x push of the under-10-degree band.
            zSpeed = 20; rightZSpeed = -12; xSpeed -= 5; rightXSpeed = xSpeed;
        }else if(ea < 330)
        {
            zSpeed = 20; rightZSpeed = -12; xSpeed -= 3; rightXSpeed = xSpeed;
        }else if(ea < 340)
        {
            zSpeed = 17; rightZSpeed = -7; xSpeed -= 2; rightXSpeed = xSpeed;
        }else if(ea < 350)
        {
            zSpeed = 12; rightZSpeed = -3; xSpeed = xSpeed; rightXSpeed = xSpeed;
        }
        else
        {
            // The band from 350 up to 360 sits next to the first band, with z pushes easing back
            // toward zero.
            zSpeed = 5; rightZSpeed = 0; xSpeed = xSpeed; rightXSpeed = xSpeed;
        }
        #endregion

        // Speeds are scaled by 50 to become forces. The left entry points use this vector as is,
        // while the right ones build their own from the right-side speeds and reuse only its y.
        Vector3 speed = new Vector3(xSpeed*50, ySpeed*50, zSpeed*50);
        // Position -1 leaves the object where it was instantiated and applies no force.
        if (position == -1)
        {

        }
        else if (position == 0)
        {
            newObj.transform.position = enterPositionLeft.position;
            newObj.GetComponent<Rigidbody>().AddForce(speed);
        }
        else if (position == 1)
        {
            newObj.transform.position = enterPositionLeft1.position;
            newObj.GetComponent<Rigidbody>().AddForce(speed);
        }
        else if (position == 2)
        {
            newObj.transform.position = enterPositionLeft2.position;
            newObj.GetComponent<Rigidbody>().AddForce(speed);
        }
        else if (position == 3)
        {
            newObj.transform.position = enterPositionRight.position;
            // x uses the negated right speed, so the object is pushed the opposite way across; a
            // rightXSpeed of 15 gives an x force of -750.
            Vector3 rightSpeed = new Vector3(-rightXSpeed * 50, speed.y, rightZSpeed * 50);

            newObj.GetComponent<Rigidbody>().AddForce(rightSpeed);
        }
        else if (position == 4)
        {
            newObj.transform.position = enterPositionRight1.position;
            Vector3 rightSpeed = new Vector3(-rightXSpeed * 50, speed.y, rightZSpeed * 50);

            newObj.GetComponent<Rigidbody>().AddForce(rightSpeed);
        }
        else
        {
            // Any position other than -1 to 4, including 5, lands here at enterPositionRight2.
            newObj.transform.position = enterPositionRight2.position;
            Vector3 rightSpeed = new Vector3(-rightXSpeed * 50, speed.y, rightZSpeed * 50);
            newObj.GetComponent<Rigidbody>().AddForce(rightSpeed);
        }
        // Starts a tween that spins the object to a random orientation over one second.
        newObj.GetComponent<Transform>().DOLocalRotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)), 1);
    }
}
