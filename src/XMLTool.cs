/*
 * Builds and reads level configuration XML for a Unity scene. A GUI button runs write, which
 * exports one censorship to configTest.xml in streaming assets. That censorship holds a
 * placeholder monster plus one prop element per child of root, each with its motion settings.
 * ReadALLCensorshipXML parses a whole file or XML string into Censorship objects and appends them
 * to GlobalDataManager.censorshipList. GetPropList, GetMonsterID and GetMonster reload config.xml
 * on every call and pick nodes by position. In ReadALLCensorshipXML and GetPropList, worth and
 * catch speed are derived from the prop name and scale through GetWorth and GetSpeed, which share
 * the worth and speed fields as scratch storage.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class XMLTool : MonoBehaviour
{

    public GameObject root;
    string path = string.Empty;
    private Prop prop;

    private List<Censorship> censorShipList = new List<Censorship>();
    private Censorship css;
    private List<Prop> propList = new List<Prop>();
    /// <summary>
    /// The three localScale.x values GetWorth compares egg props against. The comparison is exact
    /// float equality, so a scale of 3.0001 matches none of them and the worth stays 0.
    /// </summary>
    float[] factors = { 3, 4, 5 };
    private XmlSerializer xml;
    private FileStream file;
    public  int censorshipID;
    public int propID;

    private static XMLTool instance;
    /// <summary>
    /// Base directory for every file this class loads by name; file names are joined to it with a
    /// slash.
    /// </summary>
    public static readonly string PathURL = Application.streamingAssetsPath;

    

    /// <summary>
    /// Scratch results of GetSpeed and GetWorth. Each call resets and then overwrites them, so they
    /// only hold the most recently computed value.
    /// </summary>
    private float speed;
    private float worth;
    private static Dictionary<string, int> dz;

    public static XMLTool getInstance()
    {
       return instance == null ? new XMLTool() : instance;
    }
    // Use this for initialization
    void Start()
    {
        // write saves to this path, a different file from the config.xml the readers load, so
        // exporting does not change what GetPropList or GetMonster return.
        path = Application.streamingAssetsPath + "/configTest.xml";
        // Props are exported from the children of the object this component sits on, and any root
        // assigned in the Inspector is replaced here.
        root = gameObject;
        speed = 1.0f;
        worth = 0f;
    }

    void OnGUI()
    {
        // The button's left edge is at half the screen width and its top is 100 pixels above the
        // bottom; it is 100 by 80 pixels. A click runs write once in that frame.
        if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height - 100, 100, 80), "Read Object"))
        {
            write();
        }
    }

    /// <summary>
    /// publish XML
    /// </summary>
    private void write()
    {
        // Builds the document in memory: a censorships root holding a single censorship with id 0.
        // Its first child is a monster and the later children are props. GetMonster, GetMonsterID
        // and GetPropList depend on the monster staying child 0.
        XmlDocument xmlDoc = new XmlDocument();
        XmlNode Censorships = xmlDoc.CreateElement("censorships");
        xmlDoc.AppendChild(Censorships);

        XmlNode Censorship = xmlDoc.CreateElement("censorship");
        XmlAttribute CensorshipAtt = xmlDoc.CreateAttribute("id");
        CensorshipAtt.Value = "0";
        Censorship.Attributes.Append(CensorshipAtt);
        Censorships.AppendChild(Censorship);

        XmlNode Monster = xmlDoc.CreateElement("monster");
        XmlAttribute MonsterAtt = xmlDoc.CreateAttribute("id");
        Censorship.AppendChild(Monster);
        MonsterAtt.Value = "0";
        Monster.Attributes.Append(MonsterAtt);

        XmlNode hp = xmlDoc.CreateElement("hp");
        XmlNode attackFrequency = xmlDoc.CreateElement("attackFrequency");
        XmlNode attack = xmlDoc.CreateElement("attack");
        XmlNode critRate = xmlDoc.CreateElement("critRate");
        XmlNode criticalStrikeForce = xmlDoc.CreateElement("criticalStrikeForce");
        XmlNode localPosition = xmlDoc.CreateElement("localPosition");
        XmlNode localScale = xmlDoc.CreateElement("localScale");
        hp.InnerText = "0";
        attackFrequency.InnerText = "0";
        hp.InnerText = "0";
        attack.InnerText = "0";
        critRate.InnerText = "0";
        criticalStrikeForce.InnerText = "0";
        localPosition.InnerText = "(0,0,0)";
        localScale.InnerText = "(0,0,0)";

        // The monster fields are fixed placeholders: every number is 0 and both vectors are
        // (0,0,0). They are appended in the order GetMonster reads them by index: hp,
        // attackFrequency, attack, critRate, criticalStrikeForce, localPosition, localScale.
        Monster.AppendChild(hp);
        Monster.AppendChild(attackFrequency);
        Monster.AppendChild(attack);
        Monster.AppendChild(critRate);
        Monster.AppendChild(criticalStrikeForce);
        Monster.AppendChild(localPosition);
        Monster.AppendChild(localScale);

        // One prop per direct child of root, using the child index as its id; grandchildren are
        // not visited. With no children the loop body never runs and nothing is saved.
        for (int i = 0; i < root.transform.childCount; i++)
        {

            XmlNode Prop = xmlDoc.CreateElement("prop");
            XmlAttribute ID = xmlDoc.CreateAttribute("id");
            ID.Value = i.ToString();
            Prop.Attributes.Append(ID);
            Censorship.AppendChild(Prop);

            XmlNode type = xmlDoc.CreateElement("type");
            XmlNode name = xmlDoc.CreateElement("name");
            XmlNode position = xmlDoc.CreateElement("position");
            XmlNode localscale = xmlDoc.CreateElement("localScale");
            // type, name, position and localScale come first and in this order because GetPropList
            // reads them as child nodes 0 to 3.
            Prop.AppendChild(type);
            Prop.AppendChild(name);
            Prop.AppendChild(position);
            Prop.AppendChild(localscale);
            name.InnerText = root.transform.GetChild(i).name;
            // The type text is the PropType enum name; for example, a child named common_9 gives
            // egg, which GetPropList turns back into the enum with Enum.Parse.
            type.InnerText = GetPropType(name.InnerText).ToString();
            // Stores the world position under position, formatted with R so each float round-trips
            // at full precision when Utils.toVector3 parses it back.
            position.InnerText = root.transform.GetChild(i).position.ToString("R");
            localscale.InnerText = root.transform.GetChild(i).localScale.ToString("R");

            PropMotionManager motionManager = root.transform.GetChild(i).GetComponent<PropMotionManager>();
            XmlNode Propmotion = xmlDoc.CreateElement("propmotion");
            Prop.AppendChild(Propmotion);


            // Motion fields become elements named after the component's members.
            // ReadALLCensorshipXML finds them by name rather than position, so their order here
            // does not matter to that reader.
            XmlNode a = xmlDoc.CreateElement("a"); XmlNode Above = xmlDoc.CreateElement("Above"); XmlNode bClass = xmlDoc.CreateElement("b");
            XmlNode CircleR_GB = xmlDoc.CreateElement("CircleR_GB"); XmlNode curRectangularIndex = xmlDoc.CreateElement("curRectangularIndex"); XmlNode curTriangleIndex = xmlDoc.CreateElement("curTriangleIndex");
            XmlNode lineDelay = xmlDoc.CreateElement("lineDelay"); XmlNode LineTargetPoint = xmlDoc.CreateElement("LineTargetPoint"); XmlNode MotionWay = xmlDoc.CreateElement("MotionWay");
            XmlNode RectangularID = xmlDoc.CreateElement("RectangularID"); XmlNode Rposition = xmlDoc.CreateElement("Rposition"); XmlNode SectorAngle = xmlDoc.CreateElement("SectorAngle");
            XmlNode selfRotate = xmlDoc.CreateElement("selfRotate"); XmlNode snakeInvokeTime = xmlDoc.CreateElement("snakeInvokeTime"); XmlNode triangleStartTime = xmlDoc.CreateElement("triangleStartTime");
            XmlNode XCoordinateSpeed = xmlDoc.CreateElement("XCoordinateSpeed"); XmlNode Xspan = xmlDoc.CreateElement("Xspan"); XmlNode Yspan = xmlDoc.CreateElement("Yspan");
            if (motionManager == null)
            {
                motionManager = (new PropMotionManager());
            }
            a.InnerText = motionManager.a.ToString(); Above.InnerText = motionManager.Above.ToString(); bClass.InnerText = motionManager.b.ToString();
            // CircleR_GB refers to another object, so it is written as name=position text, or as
            // the literal null when unset. The reader keeps this string whole in CircleR_GBNameID.
            if (motionManager.CircleR_GB != null)
            {

                CircleR_GB.InnerText = motionManager.CircleR_GB.name + "=" + motionManager.CircleR_GB.transform.position.ToString("R");
            }
            else
            {
                CircleR_GB.InnerText = "null";
            }
            curRectangularIndex.InnerText = motionManager.curRectangularIndex.ToString(); curTriangleIndex.InnerText = motionManager.curTriangleIndex.ToString(); lineDelay.InnerText = motionManager.lineDelay.ToString();
            LineTargetPoint.InnerText = motionManager.LineTargetPoint.ToString("R"); MotionWay.InnerText = motionManager.MotionWay.ToString(); RectangularID.InnerText = motionManager.RectangularID.ToString();
            Rposition.InnerText = motionManager.Rposition.ToString("R"); SectorAngle.InnerText = motionManager.SectorAngle.ToString(); selfRotate.InnerText = motionManager.selfRotate.ToString();
            snakeInvokeTime.InnerText = motionManager.snakeInvokeTime.ToString(); triangleStartTime.InnerText = motionManager.triangleStartTime.ToString();
            XCoordinateSpeed.InnerText = motionManager.XCoordinateSpeed.ToString(); Xspan.InnerText = motionManager.Xspan.ToString(); Yspan.InnerText = motionManager.Yspan.ToString();
            Propmotion.AppendChild(a); Propmotion.AppendChild(Above); Propmotion.AppendChild(bClass);
            Propmotion.AppendChild(CircleR_GB); Propmotion.AppendChild(curRectangularIndex); Propmotion.AppendChild(curTriangleIndex);
            Propmotion.AppendChild(lineDelay); Propmotion.AppendChild(LineTargetPoint); Propmotion.AppendChild(MotionWay);
            Propmotion.AppendChild(RectangularID); Propmotion.AppendChild(Rposition); Propmotion.AppendChild(SectorAngle);
            Propmotion.AppendChild(selfRotate); Propmotion.AppendChild(snakeInvokeTime); Propmotion.AppendChild(triangleStartTime);
            Propmotion.AppendChild(XCoordinateSpeed); Propmotion.AppendChild(Xspan); Propmotion.AppendChild(Yspan);
            // The save runs at the end of each iteration and overwrites the file with the document
            // built so far, so the last pass writes every prop.
            xmlDoc.Save(path);

        }
    }

    /// <summary>
    /// Read all censorship from XML
    /// </summary>
    public void ReadALLCensorshipXML(string xmlData)
    {
        // Creates the shared list on first use. Later calls append to it without clearing, so
        // reading the same data twice leaves duplicate censorships.
        if (GlobalDataManager.censorshipList == null)
        {
            GlobalDataManager.censorshipList = new List<Censorship>();
        }
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities referenced by
        // the XML.
        xmlDoc.XmlResolver = null;
        // Only these two exact file names are loaded from streaming assets. Any other argument is
        // parsed as XML text, so a different file name fails as malformed XML.
        if (xmlData.Equals("config.xml")||xmlData.Equals("NewbieConfig.xml"))
        {
            
            xmlDoc.Load(PathURL + "/"+xmlData);
        }else
        {
            xmlDoc.LoadXml(xmlData);
        }
        
        //接收传人的XML数据
        XmlNodeList Censorships = xmlDoc.DocumentElement.ChildNodes;
        // Each child of the document root becomes one Censorship. Its id attribute is read after
        // its children and parsed with Utils.toInt.
        foreach (XmlNode Censorship in Censorships)
        {

            Censorship css = new Censorship();
            css.List = new List<Prop>();
            XmlNodeList Chirldnodes = Censorship.ChildNodes;
            for (int i = 0; i < Chirldnodes.Count; i++)
            {
                XmlNode Chirldnode = Chirldnodes[i];

                // The element named monster fills css.monster, and a second monster element would
                // replace the first. Every other child node, whatever its name, is parsed as a
                // prop and must carry all the prop fields.
                if (Chirldnode.Name.Equals("monster"))
                {
                    
                        Monster monster = new Monster();
                        // Fields are looked up by element name, so their order inside monster is
                        // free. A missing element makes SelectSingleNode return null, and the
                        // InnerText access then throws.
                        monster.HP = Utils.toInt(Chirldnode.SelectSingleNode(Monster.g_HP).InnerText.Trim());
                        monster.Attack = Utils.toInt(Chirldnode.SelectSingleNode(Monster.g_ATACK).InnerText.Trim());
                        monster.AttackFrequency = Utils.toFloat(Chirldnode.SelectSingleNode(Monster.g_ATTACKFREQUENCY).InnerText.Trim());
                        monster.CriticalStrikeForce = Utils.toInt(Chirldnode.SelectSingleNode(Monster.g_CRITICALSTRIKEFORCE).InnerText.Trim());
                        monster.CritRate = Utils.toInt(Chirldnode.SelectSingleNode(Monster.g_CRITRATE).InnerText.Trim());
                        monster.localPosition = Utils.toVector3(Chirldnode.SelectSingleNode(Monster.g_LOCALPOSITION).InnerText.Trim());
                        monster.localScale = Utils.toVector3(Chirldnode.SelectSingleNode(Monster.g_LOCALSCALE).InnerText.Trim());
                        XmlElement MonsterElement = (XmlElement)Chirldnode;
                        monster.Id = Utils.toInt(MonsterElement.GetAttribute(Monster.g_ID));
                        css.monster = monster;
                }
                else
                {
                    Prop Prop = new Prop();
                    Prop.localScale = Utils.toVector3(Chirldnode.SelectSingleNode(Prop.g_LOCALSCALE).InnerText.Trim());
                    Prop.Name = Chirldnode.SelectSingleNode(Prop.g_NAME).InnerText;
                    Prop.position = Utils.toVector3(Chirldnode.SelectSingleNode(Prop.g_POSITION).InnerText.Trim());
                    // Type, worth and catch speed come from the name and scale, not from the file.
                    // Example: common_11 with localScale.x 4 is an egg with worth 300 and speed
                    // 0.25.
                    Prop.propType = GetPropType(Prop.Name);
                    string worth = GetWorth(Prop.localScale, Prop.Name);
                    string speed = GetSpeed(worth, Prop.Name);
                    Prop.worth = Utils.toFloat(worth);
                    Prop.catchSpeed = Utils.toFloat(speed);
                    XmlElement PropElement = (XmlElement)Chirldnode;
                    Prop.Id = Utils.toInt(PropElement.GetAttribute(Prop.g_ID));
                    Prop.propMotionClass = new PropMotionClass();
                    // The propmotion child is required, and each of its fields is looked up by
                    // name with the same null behaviour as the monster fields.
                    XmlNode PropmotionNode = Chirldnode.SelectSingleNode(Prop.g_PROPMOTION);
                    Prop.propMotionClass.a = Utils.toFloat(PropmotionNode.SelectSingleNode(PropMotionClass.A).InnerText.Trim());
                    Prop.propMotionClass.Above = Utils.toBool(PropmotionNode.SelectSingleNode(PropMotionClass.ABOVE).InnerText.Trim());
                    Prop.propMotionClass.b = Utils.toFloat(PropmotionNode.SelectSingleNode(PropMotionClass.B).InnerText.Trim());
                    Prop.propMotionClass.CircleR_GBNameID = PropmotionNode.SelectSingleNode(PropMotionClass.CIRCLER_GB_NAMEID).InnerText.Trim();
                    Prop.propMotionClass.curRectangularIndex = Utils.toInt(PropmotionNode.SelectSingleNode(PropMotionClass.CUR_RECTANGULAR_INDEX).InnerText.Trim());
                    Prop.propMotionClass.curTriangleIndex = Utils.toInt(PropmotionNode.SelectSingleNode(PropMotionClass.CUR_TRIANGLE_INDEX).InnerText.Trim());
                    Prop.propMotionClass.lineDelay = Utils.toInt(PropmotionNode.SelectSingleNode(PropMotionClass.LINE_DELAY).InnerText.Trim());
                    Prop.propMotionClass.LineTargetPoint = Utils.toVector3(PropmotionNode.SelectSingleNode(PropMotionClass.LINE_TARGET_POINT).InnerText.Trim());
                    Prop.propMotionClass.MotionWay = Utils.toMotion(PropmotionNode.SelectSingleNode(PropMotionClass.MOTION_WAY).InnerText.Trim());
                    Prop.propMotionClass.RectangularID = Utils.toInt(PropmotionNode.SelectSingleNode(PropMotionClass.RECTANGULAR_ID).InnerText.Trim());
                    Prop.propMotionClass.Rposition = Utils.toVector2(PropmotionNode.SelectSingleNode(PropMotionClass.R_POSITION).InnerText.Trim());
                    Prop.propMotionClass.SectorAngle = Utils.toFloat(PropmotionNode.SelectSingleNode(PropMotionClass.SECTOR_ANGLE).InnerText.Trim());
                    Prop.propMotionClass.selfRotate = Utils.toBool(PropmotionNode.SelectSingleNode(PropMotionClass.SELF_ROTATE).InnerText.Trim());
                    Prop.propMotionClass.snakeInvokeTime = Utils.toFloat(PropmotionNode.SelectSingleNode(PropMotionClass.SNAKE_INVOKE_TIME).InnerText.Trim());
                    Prop.propMotionClass.triangleStartTime = Utils.toInt(PropmotionNode.SelectSingleNode(PropMotionClass.TRIANGLE_START_TIME).InnerText.Trim());
                    Prop.propMotionClass.XCoordinateSpeed = Utils.toFloat(PropmotionNode.SelectSingleNode(PropMotionClass.X_COORDINATE_SPEED).InnerText.Trim());
                    Prop.propMotionClass.Xspan = Utils.toFloat(PropmotionNode.SelectSingleNode(PropMotionClass.X_SPAN).InnerText.Trim());
                    Prop.propMotionClass.Yspan = Utils.toFloat(PropmotionNode.SelectSingleNode(PropMotionClass.Y_SPAN).InnerText.Trim());
                    css.List.Add(Prop);
                }
            }
            XmlElement CensorshipElement = (XmlElement)Censorship;
            css.Id = Utils.toInt(CensorshipElement.GetAttribute("id"));
            GlobalDataManager.censorshipList.Add(css);
            
        }
    }

    /// <summary>
    /// Null or empty xmlData loads PropIntroduce.xml from streaming assets instead. pWorthList is
    /// indexed in parallel with commonName, so it needs an entry at every index whose name matches.
    /// </summary>
    public List<PropIntroduceData> ReadPropIntroduceDataXML(string xmlData, List<string> commonName, List<int> pWorthList)
    {
        List<PropIntroduceData> propIntroduceDatas = new List<PropIntroduceData>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        if (string.IsNullOrEmpty(xmlData) == true)
        {
            xmlDoc.Load(PathURL + "/"+"PropIntroduce.xml");
        }else
        {
            
            xmlDoc.LoadXml(xmlData);
        }
        
        //接收传人的XML数据
        XmlNodeList Censorships = xmlDoc.DocumentElement.ChildNodes;
        foreach (XmlNode Censorship in Censorships)
        {
            XmlNodeList Chirldnodes = Censorship.ChildNodes;
            for (int i = 0; i < Chirldnodes.Count; i++)
            {
                XmlNode Chirldnode = Chirldnodes[i];
                // Only elements named prop at the second level are considered. The match uses the
                // name attribute, while the stored Name comes from the name child element.
                if (Chirldnode.Name.Equals("prop"))
                {
                    XmlElement ChirldnodeEle = (XmlElement)Chirldnode;
                    string name = ChirldnodeEle.GetAttribute("name");
                    // Every index in commonName is checked, so a name listed twice yields two
                    // entries, each with its own pWorthList value.
                    for (int j = 0; j < commonName.Count; j++)
                    {
                        if(commonName[j] == name)
                        {
                            // A new object is created for each match, so each entry added below is
                            // a separate instance.
                            PropIntroduceData propIntroduceData = new PropIntroduceData();
                            propIntroduceData.Introduce = Chirldnode.SelectSingleNode("Introduce").InnerText.Trim();
                            propIntroduceData.level = Utils.toInt(Chirldnode.SelectSingleNode("Level").InnerText.Trim());
                            propIntroduceData.Name = Chirldnode.SelectSingleNode("name").InnerText.Trim();
                            propIntroduceData.atkWorth = pWorthList[j];
                            propIntroduceDatas.Add(propIntroduceData);
                        }
                    }
                }
            }
        }
        return propIntroduceDatas;
    }

    /// <summary>
    /// Access to a specified data
    /// </summary>
    /// <param name="id">the specified data of id</param>
    /// <returns>the List of prop </returns>
    public List<Prop> GetPropList(int id)
    {
        // Loads config.xml on every call. id picks the censorship by its position under the root,
        // not by its id attribute, and an id past the end throws.
        List<Prop> PropList = new List<Prop>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(PathURL + "/"+"config.xml");
        XmlNodeList childNode = xmlDoc.DocumentElement.ChildNodes[id].ChildNodes;

        // Starts at 1 because child 0 of each censorship is the monster element that write emits
        // first. The prop fields are read by position: 0 type (a PropType name), 1 name, 2 position,
        // 3 localScale. Worth and catch speed are derived from the name and scale, as in
        // ReadALLCensorshipXML. Reordering the elements in the file shifts every field.
        for (int i = 1; i < childNode.Count; i++)
        {

            Prop pro = new Prop();
            XmlNode per = childNode[i];
            pro.Id = Utils.toInt((per.Attributes["id"].Value));
            // Enum.Parse needs the exact PropType name that write produces; any other text throws.
            pro.propType = (PropType)System.Enum.Parse(typeof(PropType), per.ChildNodes[0].InnerText);
            pro.Name = per.ChildNodes[1].InnerText;
            pro.position = Utils.toVector3(per.ChildNodes[2].InnerText);
            pro.localScale = Utils.toVector3(per.ChildNodes[3].InnerText);
            pro.worth = Utils.toFloat(GetWorth(pro.localScale, pro.Name));
            pro.catchSpeed = Utils.toFloat(GetSpeed(pro.worth.ToString(), pro.Name));

            PropList.Add(pro);
        }
        return PropList;
    }

    public int GetMonsterID(int censorshipID)
    {
        // Returns the id attribute of the first child of the censorship at that position. If that
        // child has no id attribute, the attribute lookup yields null and reading Value throws.
        int monsterID = 0;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(PathURL + "/"+"config.xml");
        XmlNode monster = xmlDoc.DocumentElement.ChildNodes[censorshipID].ChildNodes[0];
        monsterID = Utils.toInt(monster.Attributes["id"].Value);
        return monsterID;
    }

    public Monster GetMonster(int censorshipID)
    {
        Monster monster = new Monster();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(PathURL + "/" + "config.xml");
        // Reads the monster fields by position in the order write emits them; for example,
        // ChildNodes[1] is attackFrequency and ChildNodes[2] is attack.
        XmlNode Monster = xmlDoc.DocumentElement.ChildNodes[censorshipID].ChildNodes[0];     
        monster.Id = Utils.toInt(Monster.Attributes["id"].Value);
        monster.HP = Utils.toInt(Monster.ChildNodes[0].InnerText);
        monster.AttackFrequency = Utils.toFloat(Monster.ChildNodes[1].InnerText);
        monster.Attack = Utils.toInt(Monster.ChildNodes[2].InnerText);
        monster.CritRate = Utils.toInt(Monster.ChildNodes[3].InnerText);
        monster.CriticalStrikeForce = Utils.toInt(Monster.ChildNodes[4].InnerText);
        monster.localPosition = Utils.toVector3(Monster.ChildNodes[5].InnerText);
        monster.localScale = Utils.toVector3(Monster.ChildNodes[6].InnerText);
        return monster;
    }

    private Prop getPorp()
    {
        Prop prop0 = new Prop();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(PathURL);
        XmlNodeList childNode0 = xmlDoc.DocumentElement.ChildNodes[0].ChildNodes;

        // Each pass overwrites the same prop0, so the result carries only the fields of the last
        // child of the first censorship.
        for (int i = 0; i < childNode0.Count; i++)
        {
            XmlNode per = childNode0[i];
            //获取属性值
            prop0.Id = Utils.toInt(per.Attributes["id"].Value);
            prop0.propType = GetPropType(per.ChildNodes[0].InnerText);
            prop0.Name = per.ChildNodes[1].InnerText;
            prop0.position = Utils.toVector3(per.ChildNodes[2].InnerText);
            prop0.localScale = Utils.toVector3(per.ChildNodes[3].InnerText);
            prop0.worth = Utils.toFloat(per.ChildNodes[4].InnerText);
            prop0.catchSpeed = Utils.toFloat(per.ChildNodes[5].InnerText);
            
        }
        return prop0;
    }

    private PropType GetPropType(string name)
    {
        // Names are matched exactly and case-sensitively. common_8 to common_12 are eggs, and any
        // unlisted name falls to stone.
        PropType propType = PropType.egg;
        switch (name)
        {
            case "common_8":
                propType = PropType.egg; break;
            case "common_9":
                propType = PropType.egg; break;
            case "common_10":
                propType = PropType.egg; break;
            case "common_11":
                propType = PropType.egg; break;
            case "common_12":
                propType = PropType.egg; break;

            case "common_1"://common_1:珍珠
                propType = PropType.pearl; break;
            case "common_4":
                propType = PropType.seaStar; break;//common_4:海星
            case "common_2"://common_2:扇贝
                propType = PropType.shell; break;
            case "common_3":
                propType = PropType.TrumpetShell; break;//common_3:海螺
            case "common_5":
                propType = PropType.stone; break;
            case "common_6":
                propType = PropType.stone; break;
            case "common_7":
                propType = PropType.stone; break;

            case "buffer_7":
                propType = PropType.bomb; break;//炸弹
            case "buffer_6":
                propType = PropType.Hepet; break;
            case "buffer_5": //buffer_5:宝箱
                propType = PropType.TreasureBox; break;

            default:
                propType = PropType.stone; break;
        }
        return propType;
    }
    /// <summary>
    /// Returns the value kept in the worth field rather than a local. The field starts each call
    /// at 0, as Start sets it, so any name that no branch matches gives 0. This covers Hepet,
    /// TreasureBox, unknown stone names, and eggs whose scale or name misses. The result is a
    /// string that callers parse back with Utils.toFloat.
    /// </summary>
    private string GetWorth(Vector3 localScale, string name)
    {
        worth = 0f;
        PropType propType = GetPropType(name);
        switch (propType)
        {
            case PropType.egg:
                // Egg worth depends on both scale and name. At x 3, common_8 pays 50 and common_9
                // pays 100. At x 4, common_10 pays 150 and common_11 pays 300. At x 5, any egg
                // name pays 500. So common_12 is worth 500 only at scale 5, and common_8 at scale
                // 4 is worth 0.
                if (localScale.x == factors[0])
                {
                    if (name.Equals("common_8"))
                    {
                        worth = 50.0f;
                    }
                    else if (name.Equals("common_9"))
                    {
                        worth = 100.0f;
                    }
                }
                else if (localScale.x == factors[1])
                {
                    if (name.Equals("common_10"))
                    {
                        worth = 150.0f;
                    }
                    else
                        if (name.Equals("common_11"))
                        {
                            worth = 300.0f;
                        }
                }
                else if (localScale.x == factors[2])
                {
                    worth = 500.0f;
                }
                break;
            case PropType.bomb:
                worth = 5.0f; break;
            case PropType.shell:
                worth = 50.0f; break;
            case PropType.TrumpetShell:
                worth = 25.0f; break;
            case PropType.pearl:
                worth = 500.0f; break;
            case PropType.stone:
                // Stone names common_5, common_6 and common_7 map to worth 12, 35 and 50.
                if (name.Equals("common_5"))
                {
                    worth = 12.0f;
                }
                else
                    if (name.Equals("common_6"))
                    {
                        worth = 35.0f;
                    }
                    else
                        if (name.Equals("common_7"))
                        {
                            worth = 50.0f;
                        }
                break;
            case PropType.seaStar:
                worth = 100.0f; break;
        }
        // Example: a bomb returns "5" and a pearl returns "500".
        return worth.ToString();
    }
    /// <summary>
    /// The worth argument is not read; speed depends only on the name. Like GetWorth, this writes
    /// the speed field, which starts each call at 1.0 as Start sets it, so unmatched stone names,
    /// Hepet and TreasureBox return 1.0.
    /// </summary>
    private string GetSpeed(string worth, string name)
    {
        speed = 1.0f;
        PropType propType = GetPropType(name);
        switch (propType)
        {
            // Egg speed depends only on the name, not the scale: common_8 gets 0.75, common_9
            // 0.55, common_10 0.35, common_11 0.25, and any other egg name, such as common_12,
            // gets 0.15.
            case PropType.egg:
                if (name.Equals("common_8"))
                {
                    speed = 0.75f;
                }
                else if (name.Equals("common_9"))
                {
                    speed = 0.55f;
                }
                else if (name.Equals("common_10"))
                {
                    speed = 0.35f;
                }
                else if (name.Equals("common_11"))
                {
                    speed = 0.25f;
                }
                else
                {
                    speed = 0.15f;
                }
                break;
            case PropType.bomb:
                speed = 0.0f; break;
            case PropType.shell:
                speed = 0.4f; break;
            case PropType.TrumpetShell:
                speed = 0.55f; break;
            case PropType.pearl:
                speed = 1.0f; break;
            case PropType.stone:
                // Stones: common_5 gets 0.25, common_6 0.15 and common_7 0.05. So a prop named
                // common_7 ends with worth 50 and catchSpeed 0.05.
                if (name.Equals("common_5"))
                {
                    speed = 0.25f;
                }
                else
                    if (name.Equals("common_6"))
                    {
                        speed = 0.15f;
                    }
                    else
                        if (name.Equals("common_7"))
                        {
                            speed = 0.05f;
                        }
                break;
            case PropType.seaStar:
                speed = 0.25f; break;
        }
        // Example: a seaStar returns "0.25" and a bomb returns "0".
        return speed.ToString();
    }
}
