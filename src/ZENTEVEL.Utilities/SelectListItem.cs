namespace SellYourEquipment
{
    /// <summary>
    /// The item of a select list: the one of ZENTEVEL.BLL.SellYourEquipment, under this namespace
    /// </summary>
    public class SelectListItem : ZENTEVEL.BLL.SellYourEquipment.SelectListItem
    {
    }
}
