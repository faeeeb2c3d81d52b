/*
 * Tests the specification admin service: specifications and their dropdown options are added,
 * refused as duplicates by name, updated, listed, linked to a category and deleted. Add and update
 * share one method. It returns 1 on success, writes the new ID onto the object passed in and
 * reports through a ref argument whether the name already existed. The ref values start at -1 so
 * the checks prove the method wrote them.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Item specifications, their dropdown options and the categories that use them
    /// </summary>
    public class ItemSpecificationServiceTests
    {
        [Fact]
        public void SpecificationIsAddedRefusedAsDuplicateUpdatedAssignedAndDeleted()
        {
            ItemSpecificationService service = new ItemSpecificationService();
            string name = TestData.Unique("Voltage");
            ItemSpecification specification = new ItemSpecification { Name = name, Type = 1 };
            ItemSpecification duplicate = new ItemSpecification { Name = name, Type = 1 };
            int addedExists = -1, duplicateExists = -1, updatedExists = -1;

            // An object with ItemSpecificationID 0 is inserted. The new ID is written back to the
            // object, which turns the later call on the same object into an update.
            int added = service.AddUpdateItemSpecification(specification, ref addedExists);
            // Same name as an existing specification: exists comes back 1, and the duplicate's ID
            // stays 0.
            service.AddUpdateItemSpecification(duplicate, ref duplicateExists);
            specification.Name = name + " (V)";
            specification.Type = 2;
            // Renaming a specification is not counted as a duplicate of itself, so updatedExists
            // stays 0.
            int updated = service.AddUpdateItemSpecification(specification, ref updatedExists);
            ItemSpecification stored = service.GetItemSpecificationDetails(specification.ItemSpecificationID);
            // GetItemSpecificationList(0) is expected to include the new specification. Given a
            // subcategory ID instead, it returns the specifications of that subcategory's
            // category, as forSubCategory shows.
            bool listed = service.GetItemSpecificationList(0).Any(s => s.ItemSpecificationID == specification.ItemSpecificationID);
            int categoryID = TestData.AddCategory(TestData.Unique("Griddles"));
            int subCategoryID = TestData.AddSubCategory(categoryID, "Flat griddles");
            // The link is made at category level only, yet the subcategory query below finds it.
            int assigned = service.AssignItemSpecificationToCategory(categoryID, specification.ItemSpecificationID);
            List<ItemSpecification> forCategory = service.GetCategoryItemSpecificationList(categoryID);
            List<ItemSpecification> forSubCategory = service.GetItemSpecificationList(subCategoryID);
            // The category link is removed before the specification itself is deleted.
            int removed = service.DeleteCategoryItemSpecification(categoryID, specification.ItemSpecificationID);
            int deleted = service.DeleteItemSpecification(specification.ItemSpecificationID);

            Assert.Equal(1, added);
            Assert.Equal(0, addedExists);
            Assert.True(specification.ItemSpecificationID > 0);
            Assert.Equal(1, duplicateExists);
            Assert.Equal(0, duplicate.ItemSpecificationID);
            Assert.Equal(1, updated);
            Assert.Equal(0, updatedExists);
            Assert.Equal(name + " (V)", stored.Name);
            Assert.Equal(2, stored.Type);
            Assert.True(listed);
            Assert.Equal(1, assigned);
            Assert.Equal(new[] { name + " (V)" }, forCategory.Select(s => s.Name));
            Assert.Equal(new[] { specification.ItemSpecificationID }, forSubCategory.Select(s => s.ItemSpecificationID));
            Assert.Equal(1, removed);
            Assert.Empty(service.GetCategoryItemSpecificationList(categoryID));
            Assert.Equal(1, deleted);
            // After deletion the details call gives an object with ID 0 rather than null.
            Assert.Equal(0, service.GetItemSpecificationDetails(specification.ItemSpecificationID).ItemSpecificationID);
        }

        [Fact]
        public void OptionsAreAddedRefusedAsDuplicateRenamedListedAndDeleted()
        {
            ItemSpecificationService service = new ItemSpecificationService();
            // Shared by the setup call and the Electric option; only the separate ref values below
            // are checked.
            int exists = -1;
            ItemSpecification fuel = new ItemSpecification { Name = TestData.Unique("Fuel"), Type = 2 };
            service.AddUpdateItemSpecification(fuel, ref exists);
            int gasExists = -1, againExists = -1, renameExists = -1;

            ItemSpecificationOption newGas = new ItemSpecificationOption { ItemSpecificationID = fuel.ItemSpecificationID, OptionName = "Gas" };
            int added = service.AddUpdateItemSpecificationOption(newGas, ref gasExists);
            // A second Gas option for the same specification is refused, so only one Gas exists
            // for the Single below.
            service.AddUpdateItemSpecificationOption(new ItemSpecificationOption { ItemSpecificationID = fuel.ItemSpecificationID, OptionName = "Gas" }, ref againExists);
            service.AddUpdateItemSpecificationOption(new ItemSpecificationOption { ItemSpecificationID = fuel.ItemSpecificationID, OptionName = "Electric" }, ref exists);
            ItemSpecificationOption gas = service.GetItemSpecificationOptionList(fuel.ItemSpecificationID).Single(o => o.OptionName == "Gas");
            // Loaded fresh by option ID; saving it with that ID set renames the option instead of
            // adding one.
            ItemSpecificationOption details = service.GetItemSpecificationOptionDetails(gas.ItemSpecificationOptionID);
            details.OptionName = "Natural gas";
            service.AddUpdateItemSpecificationOption(details, ref renameExists);
            int deleted = service.DeleteItemSpecificationOption(service.GetItemSpecificationOptionList(fuel.ItemSpecificationID).Single(o => o.OptionName == "Electric").ItemSpecificationOptionID);

            Assert.Equal(1, added);
            Assert.Equal(0, gasExists);
            Assert.Equal(1, againExists);
            Assert.Equal(0, renameExists);
            Assert.Equal(fuel.ItemSpecificationID, gas.ItemSpecificationID);
            Assert.Equal(fuel.ItemSpecificationID, newGas.ItemSpecificationID);
            // Adding wrote the new option ID back to newGas, matching the ID found in the list.
            Assert.Equal(gas.ItemSpecificationOptionID, newGas.ItemSpecificationOptionID);
            // Rows of the option list also carry the parent specification's name.
            Assert.Equal(fuel.Name, gas.Name);
            Assert.Equal(1, deleted);
            Assert.Equal(new[] { "Natural gas" }, service.GetItemSpecificationOptionList(fuel.ItemSpecificationID).Select(o => o.OptionName));
            Assert.Equal("Natural gas", service.GetItemSpecificationOptionDetails(gas.ItemSpecificationOptionID).OptionName);
        }
    }
}
