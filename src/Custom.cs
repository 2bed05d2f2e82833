/*
 * Holds static helpers and placement data used from elsewhere in a Unity scene. The static Debug
 * method shows a message in a text element under the "UI" object. Three public arrays of
 * UpgradePos records give a position, rotation and scale triple for each numbered item in the top,
 * middle and bottom slots. Each record is keyed by a truck string and an item number. The class
 * keeps no per-instance state, so callers reach everything through the class name and need no
 * component instance.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Derives from MonoBehaviour but declares no instance fields or Unity message methods; all of its
/// behaviour is reached statically.
/// </summary>
public class Custom : MonoBehaviour {

    /// <summary>
    /// Casting a member to int gives 0 through 3 in declared order, so inserting a member in the
    /// middle shifts the numbers of every member after it.
    /// </summary>
    public enum Cities { Berlin, Paris, Madrid, Rome }

    /// <summary>
    /// Inside this class the simple name Debug binds to this method, so logging calls written here
    /// need the full UnityEngine.Debug name. The method works by switching on the "debug" child and
    /// replacing its text, so each call overwrites the previous message rather than appending to
    /// it.
    /// </summary>
    public static void Debug(string s) {

        // GameObject.Find only searches active objects, so "UI" must be active or the chained
        // transform access throws a NullReferenceException. transform.Find does return inactive
        // children, which is how a hidden "debug" child can be reached here and switched on.
        GameObject.Find("UI").transform.Find("debug").gameObject.SetActive(true);
        // Repeats both lookups, each a fresh scene-wide search. The child must carry a Text
        // component, or GetComponent returns null and the assignment throws.
        GameObject.Find("UI").transform.Find("debug").GetComponent<Text>().text = s;

    }

    /// <summary>
    /// A plain class rather than a struct, so every array entry below is a shared reference.
    /// Changing a field on an entry changes it for every reader of that array.
    /// </summary>
    public class UpgradePos {
        /// <summary>
        /// Matched against the fixed spellings used in the tables below, with one spelling per
        /// truck across all three arrays.
        /// </summary>
        public string truck;
        /// <summary>
        /// Numbered from 1 within each truck and slot, and the highest number differs by slot and
        /// truck.
        /// </summary>
        public int item;
        /// <summary>
        /// Three independent triples per record. The rot values mix signs and ranges, such as
        /// -85.755, 180 and -180.
        /// </summary>
        public Vector3 pos, rot, scale;
    }

    /// <summary>
    /// Holds 14 entries: items 1 and 2 for each of seven trucks. Item 2 usually differs from item 1
    /// by 180 in one rotation component. For the first truck, for example, rot goes from (0,0,0)
    /// for item 1 to (0,0,180) for item 2.
    /// </summary>
    public static UpgradePos[] TopItemsPos = new UpgradePos[] {

        new UpgradePos(){ truck="Volvo", item=1, pos=new Vector3(-0.013f, 2.593f, 2.47f), rot=new Vector3(0,0,0), scale=new Vector3(0.3938006f, 0.4525122f, 0.4525122f)},
        new UpgradePos(){ truck="Volvo", item=2, pos=new Vector3(-0.013f, 2.66f, 2.53f), rot=new Vector3(0,0,180), scale=new Vector3(0.3938006f, 0.4525122f, 0.4525122f)},

        new UpgradePos(){ truck="Renault", item=1, pos=new Vector3(-0.004f, -0.797f, 0.779f), rot=new Vector3(90,0,0), scale=new Vector3(0.4251617f, 0.4525122f, 0.4525122f)},
        new UpgradePos(){ truck="Renault", item=2, pos=new Vector3(-0.004f, -0.844f, 0.821f), rot=new Vector3(90,180,0), scale=new Vector3(0.4251617f, 0.4525122f, 0.4525122f)},

        new UpgradePos(){ truck="Daf", item=1, pos=new Vector3(-0.004f, -0.606f, 1.277f), rot=new Vector3(90,0,0), scale=new Vector3(0.3940265f, 0.4107178f, 0.4107178f)},
        new UpgradePos(){ truck="Daf", item=2, pos=new Vector3(-0.004f, -0.661f, 1.304f), rot=new Vector3(90,180,0), scale=new Vector3(0.3940265f, 0.4107178f, 0.4107178f)},

        new UpgradePos(){ truck="Iveco", item=1, pos=new Vector3(-0.004f, -0.661f, 0.671f), rot=new Vector3(90,0,0), scale=new Vector3( 0.4100417f, 0.4274114f, 0.4274114f)},
        new UpgradePos(){ truck="Iveco", item=2, pos=new Vector3(-0.004f, -0.635f, 0.788f), rot=new Vector3(90,0,180), scale=new Vector3( 0.4271807f, 0.4452764f, 0.4452764f)},

        new UpgradePos(){ truck="Ford", item=1, pos=new Vector3(-0.004f, -0.608f, 0.924f), rot=new Vector3(90,0,0), scale=new Vector3( 0.3843321f, 0.4006127f, 0.4006127f)},
        new UpgradePos(){ truck="Ford", item=2, pos=new Vector3(-0.004f, -0.593f, 0.969f), rot=new Vector3(90,0,180), scale=new Vector3( 0.3887345f, 0.4052016f, 0.4052016f)},

        new UpgradePos(){ truck="Mercedes", item=1, pos=new Vector3(0, 1.149f, 0.514f), rot=new Vector3(0,0,0), scale=new Vector3(0.3938006f, 0.4525122f, 0.4525122f)},
        new UpgradePos(){ truck="Mercedes", item=2, pos=new Vector3(0, 1.247f, 0.563f), rot=new Vector3(0,0,180), scale=new Vector3( 0.3780486f, 0.4344117f, 0.4344117f)},

        new UpgradePos(){ truck="Scania", item=1, pos=new Vector3(0, 0.956f, 0.715f), rot=new Vector3(0,0,0), scale=new Vector3( 0.4036791f, 0.4525122f, 0.4525122f)},
        new UpgradePos(){ truck="Scania", item=2, pos=new Vector3(0, 0.992f, 0.732f), rot=new Vector3(0,0,180), scale=new Vector3( 0.4200032f, 0.4785291f, 0.4785291f)},
    };
    /// <summary>
    /// Holds 16 entries. The first two trucks have items 1 to 3, and the other five have only items
    /// 1 and 2, so a search for item 3 of those five finds no match. The sixth truck's two entries
    /// carry identical pos, rot and scale.
    /// </summary>
    public static UpgradePos[] MiddleItemsPos = new UpgradePos[] {

        new UpgradePos(){ truck="Volvo", item=1, pos=new Vector3(0, 0.356f, 3.128f), rot=new Vector3(-85.755f,0,180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos(){ truck="Volvo", item=2, pos=new Vector3(0, 0.531f, 3.11f), rot=new Vector3(-87.006f,0,180), scale=new Vector3( 0.414732f,  0.414732f, 0.414732f)},

        new UpgradePos(){ truck="Volvo", item=3, pos=new Vector3(0.64168f, 0.461f, 1.3107f), rot=new Vector3(0f, -180f, 0f), scale=new Vector3(0.3587642f, 0.4172243f, 0.4172243f)},

        new UpgradePos(){ truck="Renault", item=1, pos=new Vector3(0, 0.681f, 2.94f), rot=new Vector3(-85.85101f,0,180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos(){ truck="Renault", item=2, pos=new Vector3(0, 0.877f, 2.94f), rot=new Vector3(-87.553f,0,180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},

        new UpgradePos(){ truck="Renault", item=3, pos=new Vector3(0.64168f, 0.343f, 1.3107f), rot=new Vector3(0f, -180f, 0f), scale=new Vector3(0.3587642f, 0.4172243f, 0.4172243f)},

        new UpgradePos(){ truck="Daf", item=1, pos=new Vector3(0, 0.68f, 3.128f), rot=new Vector3(-85.755f,0,180), scale=new Vector3(0.4525122f,  0.4525122f, 0.4525122f)},
        new UpgradePos(){ truck="Daf", item=2, pos=new Vector3(0, 0.697f, 3.11f), rot=new Vector3(-87.006f,0,180), scale=new Vector3(  0.414732f, 0.414732f, 0.414732f)},

        new UpgradePos(){ truck="Iveco", item=1, pos=new Vector3(0, 0.68f, 3.385f), rot=new Vector3(-86.86f,0,180), scale=new Vector3( 0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos(){ truck="Iveco", item=2, pos=new Vector3(0, 0.697f, 3.358f), rot=new Vector3(-87.006f,0,180), scale=new Vector3( 0.414732f, 0.414732f , 0.414732f)},

        new UpgradePos(){ truck="Ford", item=1, pos=new Vector3(0, 0.548f, 3.365f), rot=new Vector3(-86.86f,0,180), scale=new Vector3( 0.4525122f, 0.4525122f , 0.4525122f)},
        new UpgradePos(){ truck="Ford", item=2, pos=new Vector3(0, 0.593f, 3.353f), rot=new Vector3(-87.006f,0,180), scale=new Vector3( 0.414732f, 0.414732f , 0.414732f)},

        new UpgradePos(){ truck="Mercedes", item=1, pos=new Vector3(0, 0.735f, 3.089f), rot=new Vector3(-93.384f, 180f, 0f), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},
        new UpgradePos(){ truck="Mercedes", item=2, pos=new Vector3(0, 0.735f, 3.089f), rot=new Vector3(-93.384f, 180f, 0f), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},

        new UpgradePos(){ truck="Scania", item=1, pos=new Vector3(0, 0.735f, 3.148f), rot=new Vector3(-88.207f, -180f, 0f), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},
        new UpgradePos(){ truck="Scania", item=2, pos=new Vector3(  0, 0.735f, 3.127f), rot=new Vector3(-90.68f, -180f, 0f), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},

    };
    /// <summary>
    /// Holds 21 entries, three per truck. Several z positions are written as float sums: the first
    /// truck's item 3 gives 0.02 + 2.492 = 2.512, and the second truck's items 2 and 3 give 2.516 +
    /// 0.01 = 2.526 and 2.553 + 0.01 = 2.563. Within this array, as in the other two, each truck
    /// and item pair appears once, so the first entry matching both fields is the only one.
    /// </summary>
    public static UpgradePos[] BottomItemsPos = new UpgradePos[] {

        new UpgradePos(){ truck="Volvo", item=1, pos=new Vector3(-0.012f, -0.322f, 2.727f), rot=new Vector3(-85.755f,0,180), scale=new Vector3( 0.4197269f, 0.4525122f,  0.4525122f)},
        new UpgradePos(){ truck="Volvo", item=2, pos=new Vector3(-0.013f, -0.343f, 2.475f), rot=new Vector3(0,0,180), scale=new Vector3( 0.4342152f, 0.414732f,  0.7637316f)},
        new UpgradePos(){ truck="Volvo", item=3, pos=new Vector3(-0.013f, -0.343f, 0.02f + 2.492f), rot=new Vector3(0,0,180), scale=new Vector3( 0.4342152f, 0.414732f,  0.7637316f)},

        new UpgradePos(){ truck="Renault", item=1, pos=new Vector3(-0.04f, -0.283f, 2.636f), rot=new Vector3(-85.755f,0,180), scale=new Vector3( 0.46147f,  0.241523f,  0.4525122f)},
        new UpgradePos(){ truck="Renault", item=2, pos=new Vector3(-0.025f, -0.257f, 2.516f + 0.01f), rot=new Vector3(0f, 0f, 180f), scale=new Vector3( 0.4602681f, 0.4396159f, 0.4637209f)},
        new UpgradePos(){ truck="Renault", item=3, pos=new Vector3(-0.025f, -0.211f, 2.553f + 0.01f), rot=new Vector3(0, 0, 180), scale=new Vector3( 0.4602681f, 0.4396159f, 0.4637209f)},

        new UpgradePos(){ truck="Daf", item=1, pos=new Vector3(-0.003f, -0.219f, 2.729f), rot=new Vector3(-88.832f,0, 180), scale=new Vector3( 0.4366862f,  0.3703886f,  0.4525122f)},
        new UpgradePos(){ truck="Daf", item=2, pos=new Vector3(-0.013f, -0.224f, 2.475f), rot=new Vector3(0, 0, 180), scale=new Vector3( 0.4342152f,  0.414732f,  0.7637316f)},
        new UpgradePos(){ truck="Daf", item=3, pos=new Vector3(-0.013f, -0.245f, 2.512f), rot=new Vector3(0, 0, 180), scale=new Vector3( 0.4342152f,  0.414732f,  0.7637316f)},

        new UpgradePos(){ truck="Iveco", item=1, pos=new Vector3(-0.003f, -0.276f, 2.949f), rot=new Vector3(-88.832f, 0, 180), scale=new Vector3( 0.4500372f, 0.3703886f,  0.4525122f)},
        new UpgradePos(){ truck="Iveco", item=2, pos=new Vector3(-0.013f, -0.272f, 2.711f), rot=new Vector3(0, 0, 180), scale=new Vector3( 0.4664843f, 0.414732f,  0.7637316f)},
        new UpgradePos(){ truck="Iveco", item=3, pos=new Vector3(-0.013f, -0.251f, 2.773f), rot=new Vector3(0, 0, 180), scale=new Vector3( 0.462579f,  0.414732f,  0.7637316f)},

        new UpgradePos(){ truck="Ford", item=1, pos=new Vector3(-0.003f, -0.317f, 2.883f), rot=new Vector3(-88.832f, 0, 180), scale=new Vector3( 0.4682405f,  0.4356198f , 0.4800702f)},
        new UpgradePos(){ truck="Ford", item=2, pos=new Vector3(-0.013f, -0.325f, 2.695f), rot=new Vector3(0, 0, 180), scale=new Vector3( 0.4793704f , 0.4230267f , 0.7790062f)},
        new UpgradePos(){ truck="Ford", item=3, pos=new Vector3(-0.013f, -0.294f, 2.81f), rot=new Vector3(0, 0, 180), scale=new Vector3( 0.4690492f , 0.4579231f , 0.6577144f)},

        new UpgradePos(){ truck="Mercedes", item=1, pos=new Vector3(0, -0.188f, 2.679f), rot=new Vector3(-88.832f, 0, 180), scale=new Vector3(0.423035f, 0.3481652f, 0.4253614f)},
        new UpgradePos(){ truck="Mercedes", item=2, pos=new Vector3(0, -0.218f, 2.564f), rot=new Vector3(0,0,180), scale=new Vector3(0.423035f, 0.3481652f, 0.5323175f)},
        new UpgradePos(){ truck="Mercedes", item=3, pos=new Vector3(0, -0.219f, 2.546f), rot=new Vector3(3.048f,0,180), scale=new Vector3(0.423035f, 0.3481652f, 0.6155945f)},

        new UpgradePos(){ truck="Scania", item=1, pos=new Vector3(0, -0.241f, 2.834f), rot=new Vector3(-90.715f, 0, 180), scale=new Vector3(0.4314957f, 0.3551285f, 0.4338686f)},
        new UpgradePos(){ truck="Scania", item=2, pos=new Vector3(0, -0.276f, 2.686f), rot=new Vector3(-1.599f, 0, 180), scale=new Vector3(0.4409923f, 0.3481652f, 0.5686393f)},
        new UpgradePos(){ truck="Scania", item=3, pos=new Vector3(0, -0.254f, 2.676f), rot=new Vector3(0, 0, 180), scale=new Vector3(0.4360654f, 0.3481652f, 0.6155945f)},

    };

}
