/*
 * Drives StaticPageService through the admin's page work: pages and their language texts, name
 * checks, menu and category links, banners, the seven kinds of content section, and gallery and
 * team sections. Each page is saved in two calls. AddUpdateStaticPage returns the page ID through
 * a ref parameter, and AddUpdateStaticPageML saves the texts once that ID is on the object.
 * Section saves report a clash of section names through a ref int rather than throwing. Tests
 * share the AddPage helper, which other test classes can also call.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Static pages: texts, lists, names, menus, categories, banners and sections
    /// </summary>
    public class StaticPageServiceTests
    {
        /// <summary>
        /// Adds a page with its English texts as the admin does and returns its ID
        /// </summary>
        internal static int AddPage(string name, bool isEnable = true, bool isDisplayOnSitemap = true, int sortOrder = 1)
        {
            // A fresh service per call; nothing in the helper keeps state between pages.
            StaticPageService service = new StaticPageService();
            StaticPage page = new StaticPage
            {
                SortOrder = sortOrder, IsEnable = isEnable, IsDisplayInMenu = true, IconImageName = "icon.png",
                IsDisplayOnSitemap = isDisplayOnSitemap, LanguageID = 1, Name = name, HeadLine = name + " headline",
                LinkName = "More", LinkURL = "/more", PageDescription = "<p>" + name + "</p>", SEOTitle = name + " title",
                SEOMetaKeyWords = "used", SEOMetaDescription = "About " + name, IsAddNew = true
            };
            // Starts at 0 and receives the new page's ID from the first save.
            int pageID = 0;
            Assert.True(service.AddUpdateStaticPage(page, ref pageID));
            // AddUpdateStaticPageML needs the ID from the first save on the object, or the texts
            // would not be tied to the new page.
            page.PageID = pageID;
            Assert.True(service.AddUpdateStaticPageML(page));
            return pageID;
        }

        [Fact]
        public void PageIsAddedUpdatedListedFoundByNameAndDeleted()
        {
            StaticPageService service = new StaticPageService();
            string name = TestData.Unique("About");
            string otherName = TestData.Unique("Terms");
            // Sort orders 2 and 1 are given so that the admin list order can be checked: the
            // second page must come first.
            int pageID = AddPage(name, sortOrder: 2);
            int otherID = AddPage(otherName, sortOrder: 1);
            // One disabled page and one kept off the sitemap; both stay in the admin list but must
            // drop out of the sitemap list.
            int hiddenID = AddPage(TestData.Unique("Draft"), isEnable: false);
            int offMapID = AddPage(TestData.Unique("Offmap"), isDisplayOnSitemap: false);

            StaticPage page = service.GetStaticPageDetails(pageID, 1);
            // The Cyrillic text checks that characters outside ASCII survive the round trip.
            page.HeadLine = "New headline Новости";
            page.IsOpenInNewWindow = true;
            // Passed as 0 even though the page already exists; after the save it holds pageID, so
            // an update also reports the page's ID.
            int sameID = 0;
            Assert.True(service.AddUpdateStaticPage(page, ref sameID));
            Assert.True(service.AddUpdateStaticPageML(page));
            StaticPage updated = service.GetStaticPageDetailsByName(name, 1);
            List<int> admin = service.GetStaticPageList(1).Select(p => p.PageID).ToList();
            // The second argument, true, gives the sitemap list, which leaves out disabled pages
            // and pages with IsDisplayOnSitemap false.
            List<int> sitemap = service.GetStaticPageList(1, true).Select(p => p.PageID).ToList();

            Assert.True(pageID > 0);
            Assert.Equal(pageID, sameID);
            Assert.Equal("<p>" + name + "</p>", page.PageDescription);
            Assert.Equal("About " + name, page.SEOMetaDescription);
            Assert.True(page.IsDisplayOnSitemap);
            Assert.Equal(pageID, updated.PageID);
            Assert.Equal("New headline Новости", updated.HeadLine);
            Assert.True(updated.IsOpenInNewWindow);
            // An unknown name gives null, not an empty page.
            Assert.Null(service.GetStaticPageDetailsByName(TestData.Unique("Nothing"), 1));
            Assert.True(admin.IndexOf(otherID) < admin.IndexOf(pageID));
            Assert.Contains(hiddenID, admin);
            Assert.Contains(offMapID, admin);
            Assert.Contains(pageID, sitemap);
            Assert.DoesNotContain(hiddenID, sitemap);
            Assert.DoesNotContain(offMapID, sitemap);

            // The name check skips the page's own ID: another page's name counts as taken, the
            // page's own name does not, and with PageID left at 0 any page holding the name
            // counts.
            Assert.True(service.IsPageNameExist(new StaticPage { PageID = pageID, LanguageID = 1, Name = otherName }));
            Assert.False(service.IsPageNameExist(new StaticPage { PageID = pageID, LanguageID = 1, Name = name }));
            Assert.True(service.IsPageNameExist(new StaticPage { LanguageID = 1, Name = name }));

            // Delete returns 1 for the one page removed; afterwards its name is free again and
            // name lookups give null.
            Assert.Equal(1, service.DeleteStaticPage(pageID));
            Assert.DoesNotContain(service.GetStaticPageList(1), p => p.PageID == pageID);
            Assert.Null(service.GetStaticPageDetailsByName(name, 1));
            Assert.False(service.IsPageNameExist(new StaticPage { LanguageID = 1, Name = name }));
        }

        [Fact]
        public void PageBannerAndSectionsWithTheirOptionalFieldsLeftEmptyAreSaved()
        {
            StaticPageService service = new StaticPageService();
            string name = TestData.Unique("Financing");
            // Only the required fields are set; the assertions below expect the unset text fields
            // to come back as null rather than as empty strings.
            StaticPage page = new StaticPage { IsEnable = true, LanguageID = 1, Name = name, IsAddNew = true };
            int pageID = 0;
            bool saved = service.AddUpdateStaticPage(page, ref pageID);
            page.PageID = pageID;
            bool savedTexts = service.AddUpdateStaticPageML(page);
            int bannerID = service.InsertUpdateStaticPageBanner(new StaticPageBanner { StaticPageID = pageID, Image = "b.jpg" }, 1);
            // Starts at -1 so that a value of 0 afterwards shows the save set it; 0 means no name
            // clash.
            int exist = -1;
            service.InsertUpdateFullWidthTextSection(new SectionFullWidthText { SectionTypeID = 1, StaticPageID = pageID,
                StaticPageSectionName = "Text" }, 1, ref exist);
            service.InsertUpdateTextVideoLeftSection(new SectionTextVideoLeft { SectionTypeID = 6, StaticPageID = pageID,
                StaticPageSectionName = "Video left", VideoURL = "https://video/left" }, 1, ref exist);
            StaticPage stored = service.GetStaticPageDetails(pageID, 1);
            List<StaticPageSection> sections = service.GetStaticPageSectionList(pageID, 1);

            Assert.True(saved);
            Assert.True(savedTexts);
            Assert.Equal(name, stored.Name);
            Assert.Null(stored.IconImageName);
            Assert.Null(stored.LinkName);
            Assert.True(bannerID > 0);
            // The banner was saved with an image only, so its single entry has a null Button2Text.
            Assert.Null(service.GetStaticPageBannerList(pageID, 0, 1).Single().Button2Text);
            Assert.Equal(0, exist);
            // Sections come back in the order they were added.
            Assert.Equal(new[] { "Text", "Video left" }, sections.Select(s => s.StaticPageSectionName));
            Assert.Null(service.GetFullWidthTextSection(pageID, sections[0].StaticPageSectionID, 1).Description);
            Assert.Null(service.GetTextVideoLeftSection(pageID, sections[1].StaticPageSectionID, 1).Button2Text);
        }

        [Fact]
        public void DestinationMenusAndCategoriesOfAPageAreReplaced()
        {
            StaticPageService service = new StaticPageService();
            int pageID = AddPage(TestData.Unique("Rigging"));
            int disabledID = AddPage(TestData.Unique("Moving"), isEnable: false);
            string categoryName = TestData.Unique("Ovens");
            int first = TestData.AddCategory(categoryName);
            int second = TestData.AddCategory(TestData.Unique("Fryers"));

            // The menu list holds exactly the IDs 1, 2 and 3, as asserted below; the first two are
            // linked first.
            List<DestinationMenu> menus = service.GetDestinationMenuList();
            service.UpdateStaticPageDestinationMenus(menus.Take(2).ToList(), pageID);
            List<int> firstSet = service.GetStaticPageToDestinationMenuList(pageID).Select(m => m.DestinationMenuID).ToList();
            // Saving a new set replaces the old one: after this call only menu 3 is linked, not 1,
            // 2 and 3.
            service.UpdateStaticPageDestinationMenus(new List<DestinationMenu> { new DestinationMenu { DestinationMenuID = 3 } }, pageID);
            // The disabled page gets the same menu link, so the services list can show that being
            // disabled alone keeps it out.
            service.UpdateStaticPageDestinationMenus(new List<DestinationMenu> { new DestinationMenu { DestinationMenuID = 3 } }, disabledID);
            List<CategoryBE> active = service.GetActiveCategoryList();
            service.UpdateStaticPageCategories(new List<CategoryBE> { new CategoryBE { CategoryID = first } }, pageID);
            // Categories are replaced in the same way, so only the second category stays linked.
            service.UpdateStaticPageCategories(new List<CategoryBE> { new CategoryBE { CategoryID = second } }, pageID);
            List<CategoryBE> categories = service.GetStaticPageToCategoryList(pageID);
            // The services list for 1 holds the enabled page but not the disabled one, though both
            // have the same menu link.
            List<int> services = service.GetServicesStaticPagesList(1).Select(p => p.PageID).ToList();

            Assert.Equal(new[] { 1, 2, 3 }, menus.Select(m => m.DestinationMenuID));
            Assert.Equal(new[] { 1, 2 }, firstSet);
            Assert.Equal(new[] { 3 }, service.GetStaticPageToDestinationMenuList(pageID).Select(m => m.DestinationMenuID));
            Assert.Contains(active, c => c.CategoryID == first && c.Name == categoryName);
            Assert.Contains(active, c => c.CategoryID == second);
            Assert.Equal(new[] { second }, categories.Select(c => c.CategoryID));
            Assert.Contains(pageID, services);
            Assert.DoesNotContain(disabledID, services);
        }

        [Fact]
        public void BannersAreAddedListedInOrderUpdatedAndDeleted()
        {
            StaticPageService service = new StaticPageService();
            int pageID = AddPage(TestData.Unique("Banners"));
            StaticPageBanner banner = new StaticPageBanner
            {
                StaticPageID = pageID, Image = "b1.jpg", Headline = "Second", SubHeadline = "Sub", URL = "/a",
                BannerAltText = "Alt", Button1Text = "Buy", Button1URL = "/buy", Button2Text = "Sell", Button2URL = "/sell",
                Button1OpenInNewWindow = true, SortOrder = 2
            };
            // The returned value is only checked to be positive; banner.BannerID is not set from
            // it.
            int added = service.InsertUpdateStaticPageBanner(banner, 1);
            banner.Headline = "First";
            banner.SortOrder = 1;
            // The same object is saved again with BannerID untouched, so this adds a second banner
            // rather than updating the first, and the list then holds two.
            service.InsertUpdateStaticPageBanner(banner, 1);

            // Banners are listed by SortOrder, so the second save, with SortOrder 1 and headline
            // "First", comes before the first.
            List<StaticPageBanner> banners = service.GetStaticPageBannerList(pageID, 0, 1);
            // banners[1] is the banner saved first; fetching it alone gives the full record,
            // including the button fields.
            StaticPageBanner second = service.GetStaticPageBanner(banners[1].BannerID, 1);
            second.Headline = "Second changed";
            // This object carries its BannerID, so this save updates the banner in place.
            service.InsertUpdateStaticPageBanner(second, 1);
            string changed = service.GetStaticPageBanner(second.BannerID, 1).Headline;
            int deleted = service.DeleteStaticPageBanner(banners[0].BannerID);

            Assert.True(added > 0);
            Assert.Equal(new[] { "First", "Second" }, banners.Select(b => b.Headline));
            Assert.Equal("/buy", second.Button1URL);
            Assert.True(second.Button1OpenInNewWindow);
            // Button2OpenInNewWindow was never set, so it reads back as false.
            Assert.False(second.Button2OpenInNewWindow);
            Assert.Equal("Second changed", changed);
            Assert.Equal(1, deleted);
            Assert.Equal(new[] { second.BannerID }, service.GetStaticPageBannerList(pageID, 0, 1).Select(b => b.BannerID));
            // With 2 in place of 1 as the last argument the list is empty, since the banners were
            // saved with 1.
            Assert.Empty(service.GetStaticPageBannerList(pageID, 0, 2));
        }

        [Fact]
        public void SectionsOfEveryKindAreSavedReadOrderedAndDeleted()
        {
            StaticPageService service = new StaticPageService();
            int pageID = AddPage(TestData.Unique("Sections"));
            int exist = -1;
            // One section of each kind, with SectionTypeID 1 to 7 in order; each kind has its own
            // save and read method.
            service.InsertUpdateFullWidthTextSection(new SectionFullWidthText { SectionTypeID = 1, StaticPageID = pageID,
                StaticPageSectionName = "Text", HeadLine = "H1", Description = "Body", Button1Text = "Go", Button1URL = "/go",
                Button2OpenInNewWindow = true }, 1, ref exist);
            Assert.Equal(0, exist);
            service.InsertUpdateFullWidthimgection(new SectionFullWidthImage { SectionTypeID = 2, StaticPageID = pageID,
                StaticPageSectionName = "Image", BannerImageName = "wide.jpg", BannerAltText = "Wide", ButtonText = "See" }, 1, ref exist);
            service.InsertUpdateFullWidthVideoSection(new SectionFullWidthVideo { SectionTypeID = 3, StaticPageID = pageID,
                StaticPageSectionName = "Video", VideoURL = "https://video/1" }, 1, ref exist);
            service.InsertUpdateTextImageLeftSection(new SectionTextImageLeft { SectionTypeID = 4, StaticPageID = pageID,
                StaticPageSectionName = "Image left", Image = "left.jpg", ImageAltText = "L", DisplayButtonsUnder = 1 }, 1, ref exist);
            service.InsertUpdateTextImageRightSection(new SectionTextImageRight { SectionTypeID = 5, StaticPageID = pageID,
                StaticPageSectionName = "Image right", Image = "right.jpg", Description = "R" }, 1, ref exist);
            service.InsertUpdateTextVideoLeftSection(new SectionTextVideoLeft { SectionTypeID = 6, StaticPageID = pageID,
                StaticPageSectionName = "Video left", VideoURL = "https://video/left", Button2Text = "Two" }, 1, ref exist);
            service.InsertUpdateTextVideoRightSection(new SectionTextVideoRight { SectionTypeID = 7, StaticPageID = pageID,
                StaticPageSectionName = "Video right", VideoURL = "https://video/right", DisplayButtonsUnder = 2 }, 1, ref exist);
            Assert.Equal(0, exist);

            // The list keeps insertion order, so ids[n] is the section saved n-th and is read back
            // with the matching method below.
            List<StaticPageSection> sections = service.GetStaticPageSectionList(pageID, 1);
            int[] ids = sections.Select(s => s.StaticPageSectionID).ToArray();
            SectionFullWidthText text = service.GetFullWidthTextSection(pageID, ids[0], 1);
            SectionFullWidthImage image = service.GetFullWidthimgection(pageID, ids[1], 1);
            SectionFullWidthVideo video = service.GetFullWidthVideoSection(pageID, ids[2], 1);
            SectionTextImageLeft imageLeft = service.GetTextImageLeftSection(pageID, ids[3], 1);
            SectionTextImageRight imageRight = service.GetTextImageRightSection(pageID, ids[4], 1);
            SectionTextVideoLeft videoLeft = service.GetTextVideoLeftSection(pageID, ids[5], 1);
            SectionTextVideoRight videoRight = service.GetTextVideoRightSection(pageID, ids[6], 1);

            Assert.Equal(new[] { "Text", "Image", "Video", "Image left", "Image right", "Video left", "Video right" },
                sections.Select(s => s.StaticPageSectionName));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, sections.Select(s => s.SectionTypeID));
            // Nine types exist; 8 and 9 are used by the gallery and team sections in the next
            // test.
            Assert.Equal(9, service.GetStaticPageSectionTypes(1).Count);
            Assert.True(text.ID > 0);
            Assert.Equal(ids[0], text.StaticPageSectionID);
            Assert.Equal("Body", text.Description);
            Assert.Equal("/go", text.Button1URL);
            Assert.True(text.Button2OpenInNewWindow);
            Assert.Equal("wide.jpg", image.BannerImageName);
            Assert.Equal("See", image.ButtonText);
            Assert.Equal("https://video/1", video.VideoURL);
            Assert.Equal("left.jpg", imageLeft.Image);
            Assert.Equal(1, imageLeft.DisplayButtonsUnder);
            Assert.Equal("R", imageRight.Description);
            Assert.Equal("Two", videoLeft.Button2Text);
            Assert.Equal(2, videoRight.DisplayButtonsUnder);
            Assert.Equal(7, service.GetStaticPageSectionDetails(1, ids[6]).SectionTypeID);

            text.HeadLine = "H2";
            // Saving with an unchanged name updates the section and leaves exist at 0.
            service.InsertUpdateFullWidthTextSection(text, 1, ref exist);
            Assert.Equal(0, exist);
            Assert.Equal("H2", service.GetFullWidthTextSection(pageID, ids[0], 1).HeadLine);
            // "Video" already belongs to another section on this page, so this save sets exist to
            // 1 and changes nothing: the name still reads "Text" afterwards.
            text.StaticPageSectionName = "Video";
            service.InsertUpdateFullWidthTextSection(text, 1, ref exist);
            Assert.Equal(1, exist);
            // A new section named "Text" clashes in the same way and is not added, so the page
            // still has seven sections.
            service.InsertUpdateFullWidthVideoSection(new SectionFullWidthVideo { SectionTypeID = 3, StaticPageID = pageID,
                StaticPageSectionName = "Text" }, 1, ref exist);
            Assert.Equal(1, exist);
            Assert.Equal("Text", service.GetStaticPageSectionDetails(1, ids[0]).StaticPageSectionName);
            Assert.Equal(7, service.GetStaticPageSectionList(pageID, 1).Count);

            // Moving the last section to position 0 returns 1; once the first section is deleted,
            // it leads the list.
            Assert.Equal(1, service.UpdateStaticPageSectionOrder(ids[6], 0));
            Assert.True(service.DeleteStaticPageSection(ids[0]) > 0);
            Assert.Equal(new[] { ids[6], ids[1], ids[2], ids[3], ids[4], ids[5] },
                service.GetStaticPageSectionList(pageID, 1).Select(s => s.StaticPageSectionID));
            // Reading a deleted section gives an object with ID 0 rather than null.
            Assert.Equal(0, service.GetFullWidthTextSection(pageID, ids[0], 1).ID);
        }

        [Fact]
        public void GalleryImagesAndMeetOurTeamSectionAreSavedAndRead()
        {
            StaticPageService service = new StaticPageService();
            int pageID = AddPage(TestData.Unique("Gallery"));
            int exist = -1;
            service.InsertUpdateGallerySection(new SectionGallery { SectionTypeID = 8, StaticPageID = pageID,
                StaticPageSectionName = "Photos", HeadLine = "Our yard" }, 1, ref exist);
            int sectionID = service.GetStaticPageSectionList(pageID, 1).Single().StaticPageSectionID;
            // The view model carries the gallery's stored details in GalleryDetail, and those are
            // reused for each image save.
            GallerySectionViewModel gallery = service.GetGallerySection(pageID, sectionID, 1);
            foreach (string image in new[] { "b.jpg", "a.jpg" })
            {
                // Each pass puts one image on the same view model; the sort order is set on
                // GalleryDetail, not on the image.
                gallery.GalleryImageDetails = new SectionGalleryImage { Image = image, ImageName = "Name " + image, ImageAltText = "Alt" };
                // a.jpg gets 1 and b.jpg gets 2, so the image list comes back with a.jpg first
                // though b.jpg was saved first.
                gallery.GalleryDetail.SortOrder = image == "a.jpg" ? 1 : 2;
                service.InsertUpdateGalleryImage(gallery, 1, ref exist);
            }
            List<SectionGalleryImage> images = service.GetGalleryImages(sectionID, 1);
            SectionGalleryImage details = service.GetGalleryImageDetails(images[0].ID, 1);
            // images[1] is b.jpg, so only a.jpg is left.
            int deleted = service.DeleteImageFromGallerySection(images[1].ID);
            service.InsertUpdateGallerySection(new SectionGallery { SectionTypeID = 9, StaticPageID = pageID,
                StaticPageSectionName = "Team" }, 1, ref exist);
            // The team section was added last, so it is the last in the page's section list.
            int teamID = service.GetStaticPageSectionList(pageID, 1).Last().StaticPageSectionID;
            // A gallery detail named "Photos", the name of the existing section, makes this save
            // set exist to 1.
            service.InsertUpdateGalleryImage(new GallerySectionViewModel { GalleryDetail = new SectionGallery { SectionTypeID = 8,
                StaticPageID = pageID, StaticPageSectionName = "Photos" } }, 1, ref exist);

            Assert.Equal(1, exist);
            Assert.Equal("Our yard", gallery.GalleryDetail.HeadLine);
            Assert.Equal(sectionID, gallery.GalleryDetail.StaticPageSectionID);
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, images.Select(i => i.Image));
            Assert.Equal("Name a.jpg", details.ImageName);
            Assert.Equal("Alt", details.ImageAltText);
            Assert.Equal(1, deleted);
            Assert.Equal(new[] { "a.jpg" }, service.GetGalleryImagesByPageSectionId(sectionID, 1).Select(i => i.Image));
            Assert.Equal(new[] { "a.jpg" }, service.GetGalleryImagesByGalleryID(gallery.GalleryDetail.ID, 1).Select(i => i.Image));
            // With 2 in place of 1 as the language argument no images come back.
            Assert.Empty(service.GetGalleryImages(sectionID, 2));
            Assert.Equal("Team", service.GetMeetOurTeamSection(pageID, teamID, 1).StaticPageSectionName);
            Assert.Equal(9, service.GetStaticPageSectionDetails(1, teamID).SectionTypeID);
        }
    }
}
