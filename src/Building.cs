/*
 * Drives each placed level piece and parses its layout row. setBuilding sets the piece's name,
 * transform and friction from a BuildingData; givePower then arms a horizontal speed that each
 * later collision with an object not tagged Bearing applies. Every collision also runs
 * specialHandle, which for a few stage ids nudges named pieces with fixed velocities or small
 * position shifts. FixedUpdate, for cuttable pieces, keeps BattleUIManage.haveMoveDic listing the
 * pieces that stayed put between physics steps once no cuts remain.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Building : MonoBehaviour{
    /// <summary>
    /// Set by givePower and cleared by setBuilding; while set, disPower becomes the x velocity on
    /// each qualifying collision.
    /// </summary>
    private bool getPower = false;
    private float disPower;
    /// <summary>
    /// ArenaManage passes true only for the last piece of a layout.
    /// </summary>
    public bool isEndBuilding = true;

    /// <summary>
    /// Local position at the previous physics step, seeded from the layout so the first FixedUpdate
    /// sees no movement.
    /// </summary>
    private Vector3 lastPos = new Vector3();
    

    /** 类型，由于不想用tag了，反正就两种搞个变量表示就行 */
    private int buildingType = -1;

    /// <summary>
    /// type 0 is non-cuttable. Its friction lives on the first child's collider material, while a
    /// cuttable piece uses the material on its own Rigidbody2D. Each piece gets its own copy of the
    /// shared material, so this friction is the piece's alone.
    /// </summary>
    public void setBuilding(BuildingData buildingData,int type,string name,bool isEnd = true){
        gameObject.name = name;
        transform.localScale = new Vector3(buildingData.zoom ,buildingData.zoom, buildingData.zoom);
        transform.localEulerAngles = new Vector3(0,0,buildingData.rotationZ);
        transform.localPosition = buildingData.buildingPos;
        lastPos = buildingData.buildingPos;
        buildingType = type;
	    if(type == 0){
	        transform.GetChild(0).GetComponent<PolygonCollider2D>().sharedMaterial = Instantiate(transform.GetChild(0).GetComponent<PolygonCollider2D>().sharedMaterial);
	        transform.GetChild(0).GetComponent<PolygonCollider2D>().sharedMaterial.friction = buildingData.friction;
	    }else{
	        transform.GetComponent<Rigidbody2D>().sharedMaterial = Instantiate(transform.GetComponent<Rigidbody2D>().sharedMaterial);
	        transform.GetComponent<Rigidbody2D>().sharedMaterial.friction = buildingData.friction;
	    }
	    // A freshly set piece starts unpowered, whatever givePower did before.
	    getPower = false;
	    isEndBuilding = isEnd;
    }

    /// <summary>
    /// The argument is used as the x speed, so its sign picks the direction, e.g. -3 sends the
    /// piece left at 3 units per second on each collision that follows.
    /// </summary>
    public void givePower(float isDirection){
        getPower = true;
        disPower = isDirection;
    }

    void OnCollisionEnter2D(Collision2D collision){
        if(getPower && collision.transform.tag != "Bearing"){
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(disPower, 0); 
        }
        // Runs on every collision, powered or not, and after the powered velocity, so a stage
        // override here wins.
        specialHandle(collision);
    }
    
    /**
    *    BUG处理，就是可切割物体因为在物理边界上会猜测左右，为了防止这种情况的发生就是特判一些情况
    *    因为比较特殊，所以只会让对应关卡结通过，但不会去掉，所以可能聪明的人还是会出bug ......
    */
    private void specialHandle(Collision2D collision) {
        
        // Each branch matches exact stage ids and GameObject names, so renaming pieces stops it
        // from firing; a branch either sets a fixed velocity or moves a piece by a small offset.
        if (OS_User.Mange._usestageID == 6) {
            // A collider with no parent is not a part of piece "1".
            if (gameObject.name == "3 (1)" && collision.transform.parent != null && collision.transform.parent.name == "1") {
                transform.GetComponent<Rigidbody2D>().velocity = new Vector2(-2,0.5f); 
            } else if (gameObject.name == "4 (2)" && collision.transform.name == "3 (1)") {
                transform.GetComponent<Rigidbody2D>().velocity = new Vector2(1,0f); 
            }
        } else if (OS_User.Mange._usestageID == 16) {
            if (gameObject.name == "7 (4)") {
                var transfomrPos = transform.position;
                // The 0.001 shift repeats on every collision this piece has.
                transform.position = new Vector3(transfomrPos.x+0.001f, transfomrPos.y + 0.001f, transfomrPos.z);
            }
        } else if (OS_User.Mange._usestageID == 19) {
            if (gameObject.name == "3 (2) (2)") {
                if (collision.transform.name == "3 (2) (1)") {
                    var collisionPos = collision.transform.position;
                    // Here the other piece is shifted and given no new speed, while this piece
                    // gets (-1, 0.5).
                    collision.transform.position = new Vector3(collisionPos.x+0.005f, collisionPos.y + 0.005f, collisionPos.z);
                    transform.GetComponent<Rigidbody2D>().velocity = new Vector2(-1,0.5f); 
                } else if (collision.transform.name == "3 (1)") {
                    collision.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(1,0.3f); 
                }
            }
        } else if (OS_User.Mange._usestageID == 23) {
            if (gameObject.name == "2 (2)") {
                if (collision.transform.name == "2 (1) (2)") {
                    transform.GetComponent<Rigidbody2D>().velocity = new Vector2(1.5f,0.5f); 
                }
            }
        } else if (OS_User.Mange._usestageID == 28) {
            if (gameObject.name == "6 (1)") {
                if (collision.transform.name == "8") {
                    transform.GetComponent<Rigidbody2D>().velocity = new Vector2(-1f,0f);
                } else if (collision.transform.name == "9") {
                    transform.GetComponent<Rigidbody2D>().velocity = new Vector2(1.5f,0f);
                }
            }

        } else if (OS_User.Mange._usestageID == 29) {
            if (collision.transform.tag == "Bearing" && gameObject.name == "5") {
                 transform.GetComponent<Rigidbody2D>().velocity = new Vector2(1f,0f);
            } else if (collision.transform.tag == "Bearing" && gameObject.name == "4 (1)") {
                var transfomrPos = transform.position;
                transform.position = new Vector3(transfomrPos.x+0.01f, transfomrPos.y + 0.01f, transfomrPos.z);
            }
        } else if (OS_User.Mange._usestageID == 31) {
            if (gameObject.name == "8 (2) (2)") {
                if (collision.transform.name == "7 (1) (1)") {
                    collision.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(1f,1f);
                    transform.GetComponent<Rigidbody2D>().velocity = new Vector2(2f,0f);
                }
            }
        } else if (OS_User.Mange._usestageID == 32) {
            if (gameObject.name == "8") {
                // Because this first test takes every collider neither tagged Bearing nor named
                // "10", the "10 (1)" and "9" branches run only for colliders tagged Bearing.
                if (collision.transform.tag != "Bearing" && collision.transform.name != "10") {
                    transform.GetComponent<Rigidbody2D>().velocity = new Vector2(2f,-2.5f);
                } else if (collision.transform.name == "10 (1)") {
                    var transfomrPos = transform.position;
                    transform.position = new Vector3(transfomrPos.x+1f, transfomrPos.y + 0.01f, transfomrPos.z);
                } else if (collision.transform.name == "9") {
                    collision.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(-2.5f,-3f);
                }
            }
        }
    }

    /// <summary>
    /// Only non-zero types are tracked; the key is the GameObject name, so pieces sharing a name
    /// share an entry.
    /// </summary>
    void FixedUpdate(){
        if (buildingType != 0) {
            // Any change since the last step counts as movement and removes the piece, e.g. a
            // piece pushed from x 1.0 to 1.2 drops out.
            if(lastPos != transform.localPosition) { // 是否发生扭转
                lastPos = transform.localPosition;
                if (BattleUIManage.haveMoveDic.ContainsKey(gameObject.name)) {// 移动到不是初始点的位置
                    BattleUIManage.haveMoveDic.Remove(gameObject.name);
                }
            } else if (BattleUIManage.cutNum == 0 && !BattleUIManage.haveMoveDic.ContainsKey(gameObject.name)) { // 在初始点，所以加入进去
                BattleUIManage.haveMoveDic.Add(gameObject.name,buildingType);
            }
        }
    }
}

/// <summary>
/// Built from one layout row. Columns 0..7 are type, resID, zoom, rotationZ, friction, x, y, z. A
/// shorter row throws, and the numbers are read with a dot whatever the device's culture.
/// </summary>
public class BuildingData{
    /**  0不可切割  1可切割*/
    public int type;
    public string resID = string.Empty;
    public float zoom = 1;
    public float rotationZ;
    public float friction;
    public Vector3 buildingPos = new Vector3(0, 0, 0);
    public BuildingData(string[] dataArray) {
        // 0 means non-cuttable; ArenaManage treats any positive value as cuttable.
        type = int.Parse(dataArray[0]);
        resID = dataArray[1];
        zoom = float.Parse(dataArray[2], CultureInfo.InvariantCulture);
        rotationZ = float.Parse(dataArray[3], CultureInfo.InvariantCulture);
        friction = float.Parse(dataArray[4], CultureInfo.InvariantCulture);
        buildingPos = new Vector3(float.Parse(dataArray[5], CultureInfo.InvariantCulture), float.Parse(dataArray[6], CultureInfo.InvariantCulture), float.Parse(dataArray[7], CultureInfo.InvariantCulture));
    }
}
