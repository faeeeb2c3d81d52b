// The namespace Utilities that QuoteBLL.cs and SellYourEquipment.cs import; they use no type of it.
namespace Utilities
{
}
