/*
 * Loads in-app purchase entries from the language-specific IAPs.xml into a table keyed by
 * ItemPriceId. Entries can then be found by that id, by store product id, or by whether they are
 * consumable. Load must run before any lookup.
 */
using System.Collections;
using System.Xml;

public class IAPConfig
{
    public static IAPConfig Instance { get; } = new IAPConfig();

    public Hashtable iaps;

    /// <summary>
    /// Entries are keyed by ItemPriceId, so a duplicate id makes Add throw. Money and USD are
    /// parsed with a point for the decimals, whatever the device's language.
    /// </summary>
    public bool Load()
    {

        string filePath = "Config/" + GameConfig.Instance.lang + "/IAPs.xml";
        string xml_str = FXUtils.LoadConfig(filePath);

        XmlDocument doc = new System.Xml.XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xml_str);

        // 子节点列表
        XmlNode root = doc.ChildNodes.Item(1);
        // The root is the document's second top-level node, so exactly one node, such as an XML
        // declaration, must precede the root element.
        iaps = new Hashtable();

        for (int i = 0 ; i < root.ChildNodes.Count; i++)
        {
            XmlNode node = root.ChildNodes.Item(i);
            IAPInfo ii = new IAPInfo();
            ii.itemprice_id = int.Parse(node.Attributes["ItemPriceId"].Value);
            ii.name = node.Attributes["Name"].Value.ToString();
            ii.desc = node.Attributes["Desc"].Value.ToString();
            ii.gold = int.Parse(node.Attributes["Gold"].Value);
            ii.money = float.Parse(node.Attributes["Money"].Value, System.Globalization.CultureInfo.InvariantCulture);
            ii.gold_unit = node.Attributes["GoldUnit"].Value.ToString();
            ii.money_unit = node.Attributes["MoneyUnit"].Value.ToString();
            ii.usd = float.Parse(node.Attributes["USD"].Value, System.Globalization.CultureInfo.InvariantCulture);
            ii.consumable = int.Parse(node.Attributes["Consumable"].Value);
            ii.product_id = node.Attributes["ProductId"].Value.ToString();

            iaps.Add(ii.itemprice_id , ii);
        }
        return true;

    }

    public IAPInfo GetIAPByItemPriceId(int itemprice_id)
    {
        // Scans every entry rather than indexing the table, and returns null when no entry has the
        // id.
        foreach(DictionaryEntry de in iaps) {
            IAPInfo ii = (IAPInfo) de.Value;
            if(ii.itemprice_id == itemprice_id){
                return ii;
            }
        }
        return null ;
    }

    public IAPInfo GetIAPByProductId(string product_id)
    {
        foreach(DictionaryEntry de in iaps) {
            IAPInfo ii = (IAPInfo) de.Value;
            // Compares strings ordinally. If several entries share a product id, which one is
            // returned depends on Hashtable enumeration order.
            if(ii.product_id == product_id){
                return ii;
            }
        }
        return null ;
    }
    // 0 or 1
    // 0 for permanent yes buy till die
    // 1 for consumable
    public Hashtable GetIAPByConsumable(int consumable)
    {
        // Builds a new table of the matching entries, keyed by ItemPriceId; a value that matches
        // nothing gives an empty table.
        Hashtable ht = new Hashtable();
        foreach(DictionaryEntry de in iaps) {
            IAPInfo ii = (IAPInfo) de.Value;
            if(ii.consumable == consumable){
                ht.Add(ii.itemprice_id , ii);
            }
        }      
        return ht ;
    }

}
