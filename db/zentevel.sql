-- ZENTEVEL database for MariaDB 10.11: tables, stored procedures and reference data.
-- The library calls these procedures through SQL Server's stand-in (stubs/SqlServer).
-- Procedure parameters are the code's parameter names with a p_ prefix, in the order of the
-- command text; the result columns are named like the properties the code reads.
-- Reloading this file drops and recreates the database.

DROP DATABASE IF EXISTS ZENTEVEL;
CREATE DATABASE ZENTEVEL CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;
USE ZENTEVEL;

-- A computed truth value as TINYINT(1), which the stand-in hands back as bit (a bool property).
CREATE FUNCTION AsBit(v INT) RETURNS TINYINT(1) DETERMINISTIC RETURN IFNULL(v, 0) <> 0;

-- ---------------------------------------------------------------------------------------
-- Languages, countries and states
-- ---------------------------------------------------------------------------------------
CREATE TABLE Language (
  LanguageID INT PRIMARY KEY,
  Name VARCHAR(50) NOT NULL
);

CREATE TABLE Country (
  CountryID INT AUTO_INCREMENT PRIMARY KEY,
  CountryName VARCHAR(100) NOT NULL,
  DisplayOrder INT NOT NULL DEFAULT 0
);

CREATE TABLE State (
  StateID INT AUTO_INCREMENT PRIMARY KEY,
  CountryID INT NOT NULL,
  Name VARCHAR(100) NOT NULL,
  DisplayOrder INT NOT NULL DEFAULT 0,
  KEY (CountryID)
);

INSERT INTO Language (LanguageID, Name) VALUES (1, 'English');

INSERT INTO Country (CountryID, CountryName, DisplayOrder) VALUES
  (1, 'United States', 1), (2, 'Canada', 2), (3, 'Mexico', 3), (4, 'United Kingdom', 4), (5, 'Germany', 5);

INSERT INTO State (CountryID, Name, DisplayOrder) VALUES
  (1, 'Alabama', 1), (1, 'Alaska', 2), (1, 'Arizona', 3), (1, 'Arkansas', 4), (1, 'California', 5),
  (1, 'Colorado', 6), (1, 'Connecticut', 7), (1, 'Delaware', 8), (1, 'Florida', 9), (1, 'Georgia', 10),
  (1, 'Hawaii', 11), (1, 'Idaho', 12), (1, 'Illinois', 13), (1, 'Indiana', 14), (1, 'Iowa', 15),
  (1, 'Kansas', 16), (1, 'Kentucky', 17), (1, 'Louisiana', 18), (1, 'Maine', 19), (1, 'Maryland', 20),
  (1, 'Massachusetts', 21), (1, 'Michigan', 22), (1, 'Minnesota', 23), (1, 'Mississippi', 24), (1, 'Missouri', 25),
  (1, 'Montana', 26), (1, 'Nebraska', 27), (1, 'Nevada', 28), (1, 'New Hampshire', 29), (1, 'New Jersey', 30),
  (1, 'New Mexico', 31), (1, 'New York', 32), (1, 'North Carolina', 33), (1, 'North Dakota', 34), (1, 'Ohio', 35),
  (1, 'Oklahoma', 36), (1, 'Oregon', 37), (1, 'Pennsylvania', 38), (1, 'Rhode Island', 39), (1, 'South Carolina', 40),
  (1, 'South Dakota', 41), (1, 'Tennessee', 42), (1, 'Texas', 43), (1, 'Utah', 44), (1, 'Vermont', 45),
  (1, 'Virginia', 46), (1, 'Washington', 47), (1, 'West Virginia', 48), (1, 'Wisconsin', 49), (1, 'Wyoming', 50),
  (2, 'Alberta', 1), (2, 'British Columbia', 2), (2, 'Manitoba', 3), (2, 'New Brunswick', 4),
  (2, 'Newfoundland and Labrador', 5), (2, 'Nova Scotia', 6), (2, 'Ontario', 7), (2, 'Prince Edward Island', 8),
  (2, 'Quebec', 9), (2, 'Saskatchewan', 10),
  (3, 'Baja California', 1), (3, 'Jalisco', 2), (3, 'Nuevo Leon', 3);

DELIMITER //

CREATE PROCEDURE GetCountryList()
BEGIN
  SELECT CountryID, CountryName, DisplayOrder FROM Country ORDER BY DisplayOrder, CountryName;
END //

CREATE PROCEDURE GetStateListByCountryID(IN p_countryID INT)
BEGIN
  SELECT StateID, Name, DisplayOrder FROM State WHERE CountryID = p_countryID ORDER BY DisplayOrder, Name;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Old URL redirects
-- ---------------------------------------------------------------------------------------
CREATE TABLE URLRedirect (
  URLRedirectID INT AUTO_INCREMENT PRIMARY KEY,
  OldURL VARCHAR(500) NOT NULL,
  NewURL VARCHAR(500) NOT NULL,
  KEY (OldURL)
);

DELIMITER //

CREATE PROCEDURE Get_NewURLByOldURL(IN p_OldURL VARCHAR(500), IN p_ErrorNo INT)
BEGIN
  SELECT OldURL, NewURL FROM URLRedirect WHERE OldURL = p_OldURL;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Categories and subcategories
-- ---------------------------------------------------------------------------------------
CREATE TABLE Category (
  CategoryID INT AUTO_INCREMENT PRIMARY KEY,
  Image VARCHAR(250) NULL,
  SortOrder INT NOT NULL DEFAULT 0,
  IsActive TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE CategoryML (
  CategoryID INT NOT NULL,
  LanguageID INT NOT NULL,
  Name VARCHAR(500) NOT NULL,
  DisplayName VARCHAR(250) NULL,
  Description TEXT NULL,
  SEOTitle VARCHAR(255) NULL,
  SEOMetaKeyWords VARCHAR(2000) NULL,
  SEOMetaDescription VARCHAR(4000) NULL,
  PRIMARY KEY (CategoryID, LanguageID)
);

CREATE TABLE SubCategory (
  SubCategoryID INT AUTO_INCREMENT PRIMARY KEY,
  CategoryID INT NOT NULL,
  Image VARCHAR(250) NULL,
  Logo VARCHAR(250) NULL,
  SortOrder INT NOT NULL DEFAULT 0,
  SortField1 VARCHAR(250) NULL,
  SortField2 VARCHAR(250) NULL,
  SortField3 VARCHAR(250) NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  KEY (CategoryID)
);

CREATE TABLE SubCategoryML (
  SubCategoryID INT NOT NULL,
  LanguageID INT NOT NULL,
  Name VARCHAR(500) NOT NULL,
  DisplayName VARCHAR(250) NULL,
  Description TEXT NULL,
  SEOTitle VARCHAR(255) NULL,
  SEOMetaKeyWords VARCHAR(2000) NULL,
  SEOMetaDescription VARCHAR(4000) NULL,
  PRIMARY KEY (SubCategoryID, LanguageID)
);

DELIMITER //

-- Adds a category (p_CategoryID 0) or updates one; p_RetVal is the category's ID.
CREATE PROCEDURE AddUpdateCategoryDetails(IN p_CategoryID INT, IN p_LanguageID INT, IN p_Name VARCHAR(500),
  IN p_DisplayName VARCHAR(250), IN p_Description TEXT, IN p_SEOTitle VARCHAR(255), IN p_SEOMetaKeyWords VARCHAR(2000),
  IN p_SEOMetaDescription VARCHAR(4000), OUT p_RetVal INT)
BEGIN
  IF IFNULL(p_CategoryID, 0) = 0 THEN
    INSERT INTO Category (SortOrder) SELECT IFNULL(MAX(SortOrder), 0) + 1 FROM Category;
    SET p_CategoryID = LAST_INSERT_ID();
  END IF;
  CALL AddUpdateCategoryML(p_CategoryID, p_Name, p_LanguageID, p_Description, p_SEOTitle, p_SEOMetaKeyWords,
    p_SEOMetaDescription, p_DisplayName);
  SET p_RetVal = p_CategoryID;
END //

CREATE PROCEDURE AddUpdateCategoryML(IN p_CategoryID INT, IN p_Name VARCHAR(500), IN p_LanguageID INT,
  IN p_Description TEXT, IN p_SEOTitle VARCHAR(255), IN p_SEOMetaKeyWords VARCHAR(2000),
  IN p_SEOMetaDescription VARCHAR(4000), IN p_DisplayName VARCHAR(250))
BEGIN
  INSERT INTO CategoryML (CategoryID, LanguageID, Name, DisplayName, Description, SEOTitle, SEOMetaKeyWords, SEOMetaDescription)
  VALUES (p_CategoryID, p_LanguageID, p_Name, p_DisplayName, p_Description, p_SEOTitle, p_SEOMetaKeyWords, p_SEOMetaDescription)
  ON DUPLICATE KEY UPDATE Name = p_Name, DisplayName = p_DisplayName, Description = p_Description, SEOTitle = p_SEOTitle,
    SEOMetaKeyWords = p_SEOMetaKeyWords, SEOMetaDescription = p_SEOMetaDescription;
END //

CREATE PROCEDURE GetCategoryDetailsML(IN p_CategoryID INT, IN p_LanguageID INT)
BEGIN
  SELECT c.CategoryID, ml.LanguageID, ml.Name, ml.DisplayName, ml.Description, ml.SEOTitle, ml.SEOMetaKeyWords,
    ml.SEOMetaDescription, c.Image, c.SortOrder
  FROM Category c JOIN CategoryML ml ON ml.CategoryID = c.CategoryID AND ml.LanguageID = p_LanguageID
  WHERE c.CategoryID = p_CategoryID;
END //

CREATE PROCEDURE GetCategoryListML(IN p_LanguageID INT)
BEGIN
  SELECT c.CategoryID, ml.Name
  FROM Category c JOIN CategoryML ml ON ml.CategoryID = c.CategoryID AND ml.LanguageID = p_LanguageID
  ORDER BY c.SortOrder, ml.Name;
END //

-- p_OrderedCategoeryList: [[CategoryID, SortOrder], ...]
CREATE PROCEDURE UpdateCategorySortOrder(IN p_OrderedCategoeryList LONGTEXT)
BEGIN
  UPDATE Category c
  JOIN JSON_TABLE(p_OrderedCategoeryList, '$[*]' COLUMNS (CategoryID INT PATH '$[0]', SortOrder INT PATH '$[1]')) o
    ON o.CategoryID = c.CategoryID
  SET c.SortOrder = o.SortOrder;
END //

CREATE PROCEDURE UpdateCategoryImage(IN p_CategoryID VARCHAR(250), IN p_Image VARCHAR(250), OUT p_RetVal INT)
BEGIN
  UPDATE Category SET Image = p_Image WHERE CategoryID = p_CategoryID;
  SET p_RetVal = ROW_COUNT();
END //

-- Returns 0 once the image is cleared, 1 for an unknown category.
CREATE PROCEDURE DeleteCategoryImage(IN p_CategoryID INT, IN p_ErrorNo INT, OUT p_ReturnValue INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Category WHERE CategoryID = p_CategoryID) THEN
    UPDATE Category SET Image = NULL WHERE CategoryID = p_CategoryID;
    SET p_ReturnValue = 0;
  ELSE
    SET p_ReturnValue = 1;
  END IF;
END //

-- Returns 0 once the category is deleted, 547 (reference error) while subcategories use it.
CREATE PROCEDURE DeleteCategory(IN p_CategoryID INT, IN p_ErrorNo INT, OUT p_ReturnValue INT)
BEGIN
  IF EXISTS (SELECT 1 FROM SubCategory WHERE CategoryID = p_CategoryID) THEN
    SET p_ReturnValue = 547;
  ELSE
    DELETE FROM CategoryML WHERE CategoryID = p_CategoryID;
    DELETE FROM Category WHERE CategoryID = p_CategoryID;
    SET p_ReturnValue = 0;
  END IF;
END //

-- Adds a subcategory (p_SubCategoryID 0) or updates one; p_RetVal 1 when saved, the new ID in p_SubCategoryIDOUT.
CREATE PROCEDURE UpdateSubCategoryML(IN p_SubCategoryID INT, IN p_CategoryID INT, IN p_LanguageID INT, IN p_Name VARCHAR(500),
  IN p_DisplayName VARCHAR(250), IN p_Description TEXT, IN p_SEOTitle VARCHAR(255), IN p_SEOMetaKeyWords VARCHAR(2000),
  IN p_SEOMetaDescription VARCHAR(4000), IN p_SortField1 VARCHAR(250), IN p_SortField2 VARCHAR(250),
  IN p_SortField3 VARCHAR(250), OUT p_RetVal INT, OUT p_SubCategoryIDOUT INT)
BEGIN
  IF IFNULL(p_SubCategoryID, 0) = 0 THEN
    INSERT INTO SubCategory (CategoryID, SortOrder)
    SELECT p_CategoryID, IFNULL(MAX(SortOrder), 0) + 1 FROM SubCategory WHERE CategoryID = p_CategoryID;
    SET p_SubCategoryID = LAST_INSERT_ID();
  END IF;
  UPDATE SubCategory SET CategoryID = p_CategoryID, SortField1 = p_SortField1, SortField2 = p_SortField2,
    SortField3 = p_SortField3
  WHERE SubCategoryID = p_SubCategoryID;
  INSERT INTO SubCategoryML (SubCategoryID, LanguageID, Name, DisplayName, Description, SEOTitle, SEOMetaKeyWords, SEOMetaDescription)
  VALUES (p_SubCategoryID, p_LanguageID, p_Name, p_DisplayName, p_Description, p_SEOTitle, p_SEOMetaKeyWords, p_SEOMetaDescription)
  ON DUPLICATE KEY UPDATE Name = p_Name, DisplayName = p_DisplayName, Description = p_Description, SEOTitle = p_SEOTitle,
    SEOMetaKeyWords = p_SEOMetaKeyWords, SEOMetaDescription = p_SEOMetaDescription;
  SET p_RetVal = 1;
  SET p_SubCategoryIDOUT = p_SubCategoryID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Stock items (APMOBJECT) and their images
-- ---------------------------------------------------------------------------------------
CREATE TABLE ObjectStatus (
  ObjectStatusID INT PRIMARY KEY,
  Name VARCHAR(100) NOT NULL
);

CREATE TABLE APMOBJECTTYPE (
  APMOBJECTTYPEID INT PRIMARY KEY,
  Name VARCHAR(100) NOT NULL
);

-- APMOBJSTAGE is an ObjectStatus; stage 1 (Active) items are the ones the website shows.
CREATE TABLE APMOBJECT (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  APMOBJECTID VARCHAR(100) NOT NULL,
  NFAARONASKINGPRICE DECIMAL(18,2) NOT NULL DEFAULT 0,
  APMOBJSTAGE INT NOT NULL DEFAULT 0,
  APMOBJECTTYPEID INT NOT NULL DEFAULT 0,
  CategoryID INT NOT NULL DEFAULT 0,
  SubCategoryID INT NOT NULL DEFAULT 0,
  Quantity INT NOT NULL DEFAULT 0,
  NFMANUFACTURER VARCHAR(60) NULL,
  NFMODEL VARCHAR(60) NULL,
  NFMFRSERIALNUMBER VARCHAR(60) NULL,
  NFLENGTH INT NOT NULL DEFAULT 0,
  NFWIDTH INT NOT NULL DEFAULT 0,
  NFHEIGHT INT NOT NULL DEFAULT 0,
  NFZPSORTFIELD1 VARCHAR(100) NULL,
  NFZPSORTFIELD2 VARCHAR(100) NULL,
  NFZPSORTFIELD3 VARCHAR(100) NULL,
  VIDEOURL VARCHAR(1000) NULL,
  UpdatedBy CHAR(36) NULL,
  AddedBy CHAR(36) NULL,
  CountryID INT NOT NULL DEFAULT 0,
  StateID INT NOT NULL DEFAULT 0,
  ADDRESS VARCHAR(500) NULL,
  CITY VARCHAR(120) NULL,
  YardLocation VARCHAR(60) NULL,
  PurchasedFrom VARCHAR(120) NULL,
  ZIPCODE VARCHAR(40) NULL,
  PurchaseDate DATETIME NULL,
  INSTOCK INT NOT NULL DEFAULT 0,
  Filter INT NOT NULL DEFAULT 0,
  SortOrder INT NOT NULL DEFAULT 0,
  AddedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (APMOBJECTID),
  KEY (SubCategoryID)
);

CREATE TABLE APMOBJECTML (
  ItemID INT NOT NULL,
  LanguageID INT NOT NULL,
  APMObjectTitle VARCHAR(500) NULL,
  APMOBJECTDESCRIPTION TEXT NULL,
  MetaTitle VARCHAR(255) NULL,
  MetaKeyWord VARCHAR(500) NULL,
  MetaDescription VARCHAR(500) NULL,
  PRIMARY KEY (ItemID, LanguageID)
);

CREATE TABLE ObjectImage (
  ObjectImageID INT AUTO_INCREMENT PRIMARY KEY,
  APMOBJECTID VARCHAR(100) NOT NULL,
  ImageName VARCHAR(400) NOT NULL,
  IsDefault TINYINT(1) NOT NULL DEFAULT 0,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  SortOrder INT NOT NULL DEFAULT 0,
  KEY (APMOBJECTID)
);

INSERT INTO ObjectStatus (ObjectStatusID, Name) VALUES (1, 'Active'), (2, 'On Hold'), (3, 'Sold'), (4, 'Inactive');
INSERT INTO APMOBJECTTYPE (APMOBJECTTYPEID, Name) VALUES (1, 'Equipment'), (2, 'Parts'), (3, 'Smallwares');

DELIMITER //

-- Adds an item (p_ItemID 0) or updates one: p_RetVal 1 when saved, -1 when another item has the stock number;
-- p_ItemID_Return is the item's ID.
CREATE PROCEDURE AddUpdateItemDetails(IN p_LanguageID INT, IN p_ItemID INT, IN p_APMOBJECTID VARCHAR(100),
  IN p_NFAARONASKINGPRICE DECIMAL(18,2), IN p_APMOBJSTAGE INT, IN p_APMOBJECTTYPEID INT, IN p_CategoryID INT,
  IN p_SubCategoryID INT, IN p_Quantity INT, IN p_NFMANUFACTURER VARCHAR(60), IN p_NFMODEL VARCHAR(60),
  IN p_NFMFRSERIALNUMBER VARCHAR(60), IN p_NFLENGTH INT, IN p_NFWIDTH INT, IN p_NFHEIGHT INT,
  IN p_NFZPSORTFIELD1 VARCHAR(100), IN p_NFZPSORTFIELD2 VARCHAR(100), IN p_NFZPSORTFIELD3 VARCHAR(100),
  IN p_APMObjectTitle VARCHAR(500), IN p_APMOBJECTDESCRIPTION TEXT, IN p_VIDEOURL VARCHAR(1000),
  IN p_UpdatedBy CHAR(36), IN p_AddedBy CHAR(36), IN p_CountryID INT, IN p_StateID INT, IN p_ADDRESS VARCHAR(500),
  IN p_CITY VARCHAR(120), IN p_YardLocation VARCHAR(60), IN p_PurchasedFrom VARCHAR(120), IN p_ZIPCODE VARCHAR(40),
  IN p_PurchaseDate DATETIME, IN p_MetaTitle VARCHAR(255), IN p_MetaKeyWord VARCHAR(500),
  IN p_MetaDescription VARCHAR(500), IN p_INSTOCK INT, IN p_Filter INT, OUT p_RetVal INT, OUT p_ItemID_Return INT)
BEGIN
  IF EXISTS (SELECT 1 FROM APMOBJECT WHERE APMOBJECTID = p_APMOBJECTID AND ItemID <> IFNULL(p_ItemID, 0)) THEN
    SET p_RetVal = -1;
    SET p_ItemID_Return = IFNULL(p_ItemID, 0);
  ELSE
    IF IFNULL(p_ItemID, 0) = 0 THEN
      INSERT INTO APMOBJECT (APMOBJECTID, AddedBy, SortOrder)
      SELECT p_APMOBJECTID, p_AddedBy, IFNULL(MAX(SortOrder), 0) + 1 FROM APMOBJECT;
      SET p_ItemID = LAST_INSERT_ID();
    END IF;
    UPDATE APMOBJECT SET APMOBJECTID = p_APMOBJECTID, NFAARONASKINGPRICE = IFNULL(p_NFAARONASKINGPRICE, 0),
      APMOBJSTAGE = IFNULL(p_APMOBJSTAGE, 0), APMOBJECTTYPEID = IFNULL(p_APMOBJECTTYPEID, 0),
      CategoryID = IFNULL(p_CategoryID, 0), SubCategoryID = IFNULL(p_SubCategoryID, 0), Quantity = IFNULL(p_Quantity, 0),
      NFMANUFACTURER = p_NFMANUFACTURER, NFMODEL = p_NFMODEL, NFMFRSERIALNUMBER = p_NFMFRSERIALNUMBER,
      NFLENGTH = IFNULL(p_NFLENGTH, 0), NFWIDTH = IFNULL(p_NFWIDTH, 0), NFHEIGHT = IFNULL(p_NFHEIGHT, 0),
      NFZPSORTFIELD1 = p_NFZPSORTFIELD1, NFZPSORTFIELD2 = p_NFZPSORTFIELD2, NFZPSORTFIELD3 = p_NFZPSORTFIELD3,
      VIDEOURL = p_VIDEOURL, UpdatedBy = p_UpdatedBy, CountryID = IFNULL(p_CountryID, 0), StateID = IFNULL(p_StateID, 0),
      ADDRESS = p_ADDRESS, CITY = p_CITY, YardLocation = p_YardLocation, PurchasedFrom = p_PurchasedFrom,
      ZIPCODE = p_ZIPCODE, PurchaseDate = p_PurchaseDate, INSTOCK = IFNULL(p_INSTOCK, 0), Filter = IFNULL(p_Filter, 0)
    WHERE ItemID = p_ItemID;
    INSERT INTO APMOBJECTML (ItemID, LanguageID, APMObjectTitle, APMOBJECTDESCRIPTION, MetaTitle, MetaKeyWord, MetaDescription)
    VALUES (p_ItemID, p_LanguageID, p_APMObjectTitle, p_APMOBJECTDESCRIPTION, p_MetaTitle, p_MetaKeyWord, p_MetaDescription)
    ON DUPLICATE KEY UPDATE APMObjectTitle = p_APMObjectTitle, APMOBJECTDESCRIPTION = p_APMOBJECTDESCRIPTION,
      MetaTitle = p_MetaTitle, MetaKeyWord = p_MetaKeyWord, MetaDescription = p_MetaDescription;
    SET p_RetVal = 1;
    SET p_ItemID_Return = p_ItemID;
  END IF;
END //

-- The product page of an active item, found by its stock number. The category arguments are not
-- needed to find it, so callers that pass them in either order get the same item.
CREATE PROCEDURE GetProductInformation(IN p_LanguageID INT, IN p_SubCategoryID INT, IN p_CategoryID INT,
  IN p_APMObjectID VARCHAR(100))
BEGIN
  SELECT o.ItemID, o.APMOBJECTID, o.NFAARONASKINGPRICE, o.APMOBJSTAGE, o.APMOBJECTTYPEID, o.CategoryID,
    o.SubCategoryID, o.Quantity, o.NFMANUFACTURER, o.NFMODEL, o.NFMFRSERIALNUMBER, o.NFLENGTH, o.NFWIDTH,
    o.NFHEIGHT, o.VIDEOURL, o.CITY, o.INSTOCK, ml.LanguageID, ml.APMObjectTitle, ml.APMOBJECTDESCRIPTION,
    ml.MetaTitle, ml.MetaKeyWord, ml.MetaDescription, cml.Name AS CategoryName, sml.Name AS SubCategoryName,
    (SELECT i.ImageName FROM ObjectImage i WHERE i.APMOBJECTID = o.APMOBJECTID AND i.IsActive = 1
     ORDER BY i.IsDefault DESC, i.SortOrder, i.ObjectImageID LIMIT 1) AS ItemImage
  FROM APMOBJECT o
  JOIN APMOBJECTML ml ON ml.ItemID = o.ItemID AND ml.LanguageID = p_LanguageID
  LEFT JOIN CategoryML cml ON cml.CategoryID = o.CategoryID AND cml.LanguageID = p_LanguageID
  LEFT JOIN SubCategoryML sml ON sml.SubCategoryID = o.SubCategoryID AND sml.LanguageID = p_LanguageID
  WHERE o.APMOBJECTID = p_APMObjectID AND o.APMOBJSTAGE = 1;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Users and the admin menu
-- ---------------------------------------------------------------------------------------
CREATE TABLE Users (
  UserId CHAR(36) PRIMARY KEY,
  UserName VARCHAR(200) NOT NULL,
  Password VARCHAR(200) NULL,
  Email VARCHAR(250) NULL,
  FirstName VARCHAR(200) NULL,
  LastName VARCHAR(200) NULL,
  PhoneNo VARCHAR(100) NULL,
  Image VARCHAR(500) NULL,
  GroupName VARCHAR(100) NULL,
  Title VARCHAR(250) NULL,
  EmailSignature TEXT NULL,
  IsiPhoneWebcat TINYINT(1) NOT NULL DEFAULT 0,
  IsRequestAssign TINYINT(1) NOT NULL DEFAULT 0,
  IsAllowEmail TINYINT(1) NOT NULL DEFAULT 0,
  IsEnabledPriceChange TINYINT(1) NOT NULL DEFAULT 0,
  IsInventoryManager TINYINT(1) NOT NULL DEFAULT 0,
  IsInventoryPerson TINYINT(1) NOT NULL DEFAULT 0,
  IsAllowAllActionButton TINYINT(1) NOT NULL DEFAULT 0,
  IsEnableItemRatingUpdate TINYINT(1) NOT NULL DEFAULT 0,
  IsDisableFollowUpLetter TINYINT(1) NOT NULL DEFAULT 0,
  IsBuyerUser TINYINT(1) NOT NULL DEFAULT 0,
  IsAEBuyerMaster TINYINT(1) NOT NULL DEFAULT 0,
  IsPackagingMaster TINYINT(1) NOT NULL DEFAULT 0,
  IsEuropeanMaster TINYINT(1) NOT NULL DEFAULT 0,
  IsEuropeanBuyer TINYINT(1) NOT NULL DEFAULT 0,
  IsiPhoneRiggers TINYINT(1) NOT NULL DEFAULT 0,
  IsPOAMaster TINYINT(1) NOT NULL DEFAULT 0,
  IsDisplayForReport TINYINT(1) NOT NULL DEFAULT 0,
  IsDisplayForBuyerReport TINYINT(1) NOT NULL DEFAULT 0,
  HasWorkOrderAccess TINYINT(1) NOT NULL DEFAULT 0,
  DisableUser TINYINT(1) NOT NULL DEFAULT 0,
  WcRequestInfo TINYINT(1) NOT NULL DEFAULT 0,
  IsWebCatAddnlDetails TINYINT(1) NOT NULL DEFAULT 0,
  IsPOReadOnly TINYINT(1) NOT NULL DEFAULT 0,
  IsActiveSalesman TINYINT(1) NOT NULL DEFAULT 0,
  DisableUserForSales TINYINT(1) NOT NULL DEFAULT 0,
  LastLoginDate DATETIME NULL,
  LastLogoutDate DATETIME NULL,
  UNIQUE KEY (UserName)
);

CREATE TABLE Menu (
  MenuID INT PRIMARY KEY,
  ParentMenuID INT NULL,
  MenuName VARCHAR(100) NOT NULL,
  MenuURL VARCHAR(250) NULL,
  SortOrder INT NOT NULL DEFAULT 0
);

-- Entity set UserMenuDetails of ZENTEVELEntities (Entity Framework's own SQL)
CREATE TABLE UserMenuDetails (
  UserMenuDetailID INT AUTO_INCREMENT PRIMARY KEY,
  UserID CHAR(36) NOT NULL,
  MenuID INT NOT NULL,
  KEY (UserID)
);

INSERT INTO Menu (MenuID, ParentMenuID, MenuName, MenuURL, SortOrder) VALUES
  (1, NULL, 'Catalogue', NULL, 1), (2, NULL, 'Content', NULL, 2), (3, NULL, 'Sales', NULL, 3), (4, NULL, 'Users', NULL, 4),
  (11, 1, 'Categories', '/Admin/Category', 1), (12, 1, 'Subcategories', '/Admin/SubCategory', 2),
  (13, 1, 'Items', '/Admin/Item', 3), (14, 1, 'Item Specifications', '/Admin/ItemSpecification', 4),
  (21, 2, 'Static Pages', '/Admin/StaticPage', 1), (22, 2, 'Home Page', '/Admin/HomePage', 2),
  (23, 2, 'Video Library', '/Admin/VideoLibrary', 3), (24, 2, 'Staff Profiles', '/Admin/StaffProfile', 4),
  (31, 3, 'Email Us Requests', '/Admin/EmailUs', 1), (32, 3, 'Sell Your Equipment', '/Admin/SellYourEquipment', 2),
  (33, 3, 'Quotes', '/Admin/Quote', 3),
  (41, 4, 'Users', '/Admin/User', 1);

DELIMITER //

-- Adds a user (p_UserId_Return empty) or updates one; p_UserId_Return is the user's ID.
CREATE PROCEDURE AddUpdateUser(IN p_UserName VARCHAR(200), IN p_Password VARCHAR(200), IN p_Email VARCHAR(250),
  IN p_FirstName VARCHAR(200), IN p_LastName VARCHAR(200), IN p_PhoneNo VARCHAR(100), IN p_Image VARCHAR(500),
  IN p_GroupName VARCHAR(100), IN p_IsiPhoneWebcat TINYINT(1), IN p_IsRequestAssign TINYINT(1),
  IN p_IsAllowEmail TINYINT(1), IN p_IsEnabledPriceChange TINYINT(1), IN p_IsInventoryManager TINYINT(1),
  IN p_IsInventoryPerson TINYINT(1), IN p_IsAllowAllActionButton TINYINT(1), IN p_IsEnableItemRatingUpdate TINYINT(1),
  IN p_IsDisableFollowUpLetter TINYINT(1), IN p_IsBuyerUser TINYINT(1), INOUT p_UserId_Return CHAR(36),
  IN p_IsAEBuyerMaster TINYINT(1), IN p_IsPackagingMaster TINYINT(1), IN p_IsEuropeanMaster TINYINT(1),
  IN p_IsEuropeanBuyer TINYINT(1), IN p_IsiPhoneRiggers TINYINT(1), IN p_IsPOAMaster TINYINT(1),
  IN p_IsDisplayForReport TINYINT(1), IN p_IsDisplayForBuyerReport TINYINT(1), IN p_HasWorkOrderAccess TINYINT(1),
  IN p_DisableUser TINYINT(1), IN p_WcRequestInfo TINYINT(1), IN p_IsWebCatAddnlDetails TINYINT(1),
  IN p_IsPOReadOnly TINYINT(1), IN p_IsActiveSalesman TINYINT(1), IN p_DisableUserForSales TINYINT(1))
BEGIN
  IF p_UserId_Return IS NULL OR p_UserId_Return = '00000000-0000-0000-0000-000000000000'
     OR NOT EXISTS (SELECT 1 FROM Users WHERE UserId = p_UserId_Return) THEN
    SET p_UserId_Return = UUID();
    INSERT INTO Users (UserId, UserName) VALUES (p_UserId_Return, p_UserName);
  END IF;
  UPDATE Users SET UserName = p_UserName, Password = p_Password, Email = p_Email, FirstName = p_FirstName,
    LastName = p_LastName, PhoneNo = p_PhoneNo, Image = p_Image, GroupName = p_GroupName,
    IsiPhoneWebcat = IFNULL(p_IsiPhoneWebcat, 0), IsRequestAssign = IFNULL(p_IsRequestAssign, 0),
    IsAllowEmail = IFNULL(p_IsAllowEmail, 0), IsEnabledPriceChange = IFNULL(p_IsEnabledPriceChange, 0),
    IsInventoryManager = IFNULL(p_IsInventoryManager, 0), IsInventoryPerson = IFNULL(p_IsInventoryPerson, 0),
    IsAllowAllActionButton = IFNULL(p_IsAllowAllActionButton, 0), IsEnableItemRatingUpdate = IFNULL(p_IsEnableItemRatingUpdate, 0),
    IsDisableFollowUpLetter = IFNULL(p_IsDisableFollowUpLetter, 0), IsBuyerUser = IFNULL(p_IsBuyerUser, 0),
    IsAEBuyerMaster = IFNULL(p_IsAEBuyerMaster, 0), IsPackagingMaster = IFNULL(p_IsPackagingMaster, 0),
    IsEuropeanMaster = IFNULL(p_IsEuropeanMaster, 0), IsEuropeanBuyer = IFNULL(p_IsEuropeanBuyer, 0),
    IsiPhoneRiggers = IFNULL(p_IsiPhoneRiggers, 0), IsPOAMaster = IFNULL(p_IsPOAMaster, 0),
    IsDisplayForReport = IFNULL(p_IsDisplayForReport, 0), IsDisplayForBuyerReport = IFNULL(p_IsDisplayForBuyerReport, 0),
    HasWorkOrderAccess = IFNULL(p_HasWorkOrderAccess, 0), DisableUser = IFNULL(p_DisableUser, 0),
    WcRequestInfo = IFNULL(p_WcRequestInfo, 0), IsWebCatAddnlDetails = IFNULL(p_IsWebCatAddnlDetails, 0),
    IsPOReadOnly = IFNULL(p_IsPOReadOnly, 0), IsActiveSalesman = IFNULL(p_IsActiveSalesman, 0),
    DisableUserForSales = IFNULL(p_DisableUserForSales, 0)
  WHERE UserId = p_UserId_Return;
END //

CREATE PROCEDURE GetUserDetails(IN p_UserID CHAR(36))
BEGIN
  SELECT UserId, UserName, FirstName, LastName, Email, PhoneNo AS Phone, Title, EmailSignature,
    IsActiveSalesman, DisableUser, LastLoginDate, LastLogoutDate
  FROM Users WHERE UserId = p_UserID;
END //

CREATE PROCEDURE GetUsers()
BEGIN
  SELECT UserId, UserName, FirstName, LastName, Email FROM Users ORDER BY UserName;
END //

-- The parent menus: all of them with the user's marked (p_IsAll), or only the user's.
CREATE PROCEDURE GetListOfParentMenu(IN p_UserID CHAR(36), IN p_IsAll TINYINT(1))
BEGIN
  SELECT m.MenuID, m.MenuName,
    AsBit(EXISTS (SELECT 1 FROM UserMenuDetails u WHERE u.UserID = p_UserID AND u.MenuID = m.MenuID)) AS IsSelected
  FROM Menu m
  WHERE m.ParentMenuID IS NULL
    AND (p_IsAll = 1 OR EXISTS (SELECT 1 FROM UserMenuDetails u WHERE u.UserID = p_UserID AND u.MenuID = m.MenuID))
  ORDER BY m.SortOrder;
END //

DELIMITER ;

-- =======================================================================================
-- Catalogue: subcategories, items, specifications, images, attachments, filters, search
-- =======================================================================================

-- Subcategory filters (an item's Filter is one of its subcategory's filters)
CREATE TABLE SubCategoryFilter (
  FilterID INT AUTO_INCREMENT PRIMARY KEY,
  SubCategoryID INT NOT NULL,
  Name VARCHAR(250) NOT NULL,
  KEY (SubCategoryID)
);

-- Item specifications: definitions, their dropdown options, the categories that use them and the items' values
CREATE TABLE ItemSpecificationType (
  ItemSpecificationTypeID INT PRIMARY KEY,
  ControlType VARCHAR(50) NOT NULL
);

CREATE TABLE ItemSpecification (
  ItemSpecificationID INT AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(500) NOT NULL,
  Type INT NOT NULL DEFAULT 1
);

CREATE TABLE ItemSpecificationOption (
  ItemSpecificationOptionID INT AUTO_INCREMENT PRIMARY KEY,
  ItemSpecificationID INT NOT NULL,
  OptionName VARCHAR(500) NOT NULL,
  KEY (ItemSpecificationID)
);

CREATE TABLE CategoryItemSpecification (
  CategoryID INT NOT NULL,
  ItemSpecificationID INT NOT NULL,
  PRIMARY KEY (CategoryID, ItemSpecificationID)
);

CREATE TABLE ItemSpecificationValue (
  APMOBJECTID VARCHAR(100) NOT NULL,
  ItemSpecificationID INT NOT NULL,
  SpecificationValue VARCHAR(500) NULL,
  ItemSpecificationOptionID INT NOT NULL DEFAULT 0,
  PRIMARY KEY (APMOBJECTID, ItemSpecificationID)
);

-- An item's bullet points, internal comments and attachments
CREATE TABLE ItemBullet (
  BulletID INT AUTO_INCREMENT PRIMARY KEY,
  APMOBJECTID VARCHAR(100) NOT NULL,
  Detail VARCHAR(1000) NULL,
  KEY (APMOBJECTID)
);

CREATE TABLE EquipmentInternalComment (
  EquipmentInternalCommentID INT AUTO_INCREMENT PRIMARY KEY,
  APMOBJECTID VARCHAR(100) NOT NULL,
  Comment VARCHAR(1000) NULL,
  UserID CHAR(36) NULL,
  AddedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (APMOBJECTID)
);

CREATE TABLE ItemAttachment (
  ItemAttachmentID INT AUTO_INCREMENT PRIMARY KEY,
  APMOBJECTID VARCHAR(100) NOT NULL,
  FileName VARCHAR(400) NOT NULL,
  KEY (APMOBJECTID)
);

INSERT INTO ItemSpecificationType (ItemSpecificationTypeID, ControlType) VALUES (1, 'Textbox'), (2, 'Dropdown');

-- An item in each language it has text in, with its category and subcategory names and its first image
CREATE VIEW ItemList AS
SELECT o.ItemID, o.APMOBJECTID, o.NFAARONASKINGPRICE, o.APMOBJSTAGE, o.APMOBJECTTYPEID, o.CategoryID, o.SubCategoryID,
  o.Quantity, o.NFMANUFACTURER, o.NFMODEL, o.NFMFRSERIALNUMBER, o.NFLENGTH, o.NFWIDTH, o.NFHEIGHT, o.NFZPSORTFIELD1,
  o.NFZPSORTFIELD2, o.NFZPSORTFIELD3, o.VIDEOURL, o.UpdatedBy, o.AddedBy, o.CountryID, o.StateID, o.ADDRESS, o.CITY,
  o.YardLocation, o.PurchasedFrom, o.ZIPCODE, IFNULL(o.PurchaseDate, o.AddedDate) AS PurchaseDate, o.INSTOCK, o.Filter,
  o.SortOrder, ml.LanguageID, ml.APMObjectTitle, ml.APMOBJECTDESCRIPTION, ml.MetaTitle, ml.MetaKeyWord,
  ml.MetaDescription, cml.Name AS CategoryName, sml.Name AS SubCategoryName,
  (SELECT i.ImageName FROM ObjectImage i WHERE i.APMOBJECTID = o.APMOBJECTID AND i.IsActive = 1
   ORDER BY i.IsDefault DESC, i.SortOrder, i.ObjectImageID LIMIT 1) AS ItemImage
FROM APMOBJECT o
JOIN APMOBJECTML ml ON ml.ItemID = o.ItemID
LEFT JOIN CategoryML cml ON cml.CategoryID = o.CategoryID AND cml.LanguageID = ml.LanguageID
LEFT JOIN SubCategoryML sml ON sml.SubCategoryID = o.SubCategoryID AND sml.LanguageID = ml.LanguageID;

DELIMITER //

-- ---------------------------------------------------------------------------------------
-- Subcategory admin
-- ---------------------------------------------------------------------------------------
CREATE PROCEDURE GetSubCategoryDetailsBySubCategoryIDML(IN p_LanguageID INT, IN p_SubCategoryID INT)
BEGIN
  SELECT s.SubCategoryID, s.CategoryID, ml.LanguageID, ml.Name, ml.DisplayName, ml.Description, ml.SEOTitle,
    ml.SEOMetaKeyWords, ml.SEOMetaDescription, s.SortField1, s.SortField2, s.SortField3, s.Image, s.Logo, s.SortOrder
  FROM SubCategory s JOIN SubCategoryML ml ON ml.SubCategoryID = s.SubCategoryID AND ml.LanguageID = p_LanguageID
  WHERE s.SubCategoryID = p_SubCategoryID;
END //

CREATE PROCEDURE GetSubCategoryMLListByCategoryID(IN p_CategoryID INT, IN p_LanguageID INT)
BEGIN
  SELECT s.SubCategoryID, s.CategoryID, ml.Name
  FROM SubCategory s JOIN SubCategoryML ml ON ml.SubCategoryID = s.SubCategoryID AND ml.LanguageID = p_LanguageID
  WHERE s.CategoryID = p_CategoryID
  ORDER BY s.SortOrder, ml.Name;
END //

-- p_OrderedSubCategoeryList: [[SubCategoryID, SortOrder], ...]
CREATE PROCEDURE UpdateSubCategorySortOrder(IN p_OrderedSubCategoeryList LONGTEXT)
BEGIN
  UPDATE SubCategory s
  JOIN JSON_TABLE(p_OrderedSubCategoeryList, '$[*]' COLUMNS (SubCategoryID INT PATH '$[0]', SortOrder INT PATH '$[1]')) o
    ON o.SubCategoryID = s.SubCategoryID
  SET s.SortOrder = o.SortOrder;
END //

-- Stores the image (or the logo when p_IsLogoUpdate); p_RetVal 1 when the subcategory exists, else 0.
CREATE PROCEDURE UpdateSubCategoryImage(IN p_SubCategoryID VARCHAR(250), IN p_Image VARCHAR(250),
  IN p_IsLogoUpdate TINYINT(1), OUT p_RetVal INT)
BEGIN
  IF IFNULL(p_IsLogoUpdate, 0) = 1 THEN
    UPDATE SubCategory SET Logo = p_Image WHERE SubCategoryID = p_SubCategoryID;
  ELSE
    UPDATE SubCategory SET Image = p_Image WHERE SubCategoryID = p_SubCategoryID;
  END IF;
  SET p_RetVal = (SELECT COUNT(*) FROM SubCategory WHERE SubCategoryID = p_SubCategoryID);
END //

-- Clears the image (or the logo); p_ErrorNo 0 once cleared, 1 for an unknown subcategory.
CREATE PROCEDURE DeleteSubCategoryImage(IN p_SubCategoryID INT, IN p_IsLogoUpdate INT, OUT p_ErrorNo INT)
BEGIN
  IF EXISTS (SELECT 1 FROM SubCategory WHERE SubCategoryID = p_SubCategoryID) THEN
    IF IFNULL(p_IsLogoUpdate, 0) <> 0 THEN
      UPDATE SubCategory SET Logo = NULL WHERE SubCategoryID = p_SubCategoryID;
    ELSE
      UPDATE SubCategory SET Image = NULL WHERE SubCategoryID = p_SubCategoryID;
    END IF;
    SET p_ErrorNo = 0;
  ELSE
    SET p_ErrorNo = 1;
  END IF;
END //

-- Returns 0 once the subcategory is deleted, 547 (reference error) while items use it.
CREATE PROCEDURE DeleteSubCategory(IN p_SubCategoryID INT, IN p_ErrorNo INT, OUT p_ReturnValue INT)
BEGIN
  IF EXISTS (SELECT 1 FROM APMOBJECT WHERE SubCategoryID = p_SubCategoryID) THEN
    SET p_ReturnValue = 547;
  ELSE
    DELETE FROM SubCategoryFilter WHERE SubCategoryID = p_SubCategoryID;
    DELETE FROM SubCategoryML WHERE SubCategoryID = p_SubCategoryID;
    DELETE FROM SubCategory WHERE SubCategoryID = p_SubCategoryID;
    SET p_ReturnValue = 0;
  END IF;
END //

-- The subcategory's sort fields that are set, in order.
CREATE PROCEDURE GetSortFieldsBySubCategoryID(IN p_SubCategoryID INT)
BEGIN
  SELECT f.Name FROM (
    SELECT 1 AS n, SortField1 AS Name FROM SubCategory WHERE SubCategoryID = p_SubCategoryID
    UNION ALL SELECT 2, SortField2 FROM SubCategory WHERE SubCategoryID = p_SubCategoryID
    UNION ALL SELECT 3, SortField3 FROM SubCategory WHERE SubCategoryID = p_SubCategoryID) f
  WHERE IFNULL(f.Name, '') <> ''
  ORDER BY f.n;
END //

-- p_Filters (dbo.Filter): [[FilterID, SubCategoryID, Name], ...]; FilterID 0 adds a filter, others are renamed.
-- p_RetVal is the number of filters saved.
CREATE PROCEDURE UpdateSubCategoryFilters(IN p_Filters LONGTEXT, OUT p_RetVal INT)
BEGIN
  UPDATE SubCategoryFilter f
  JOIN JSON_TABLE(p_Filters, '$[*]' COLUMNS (FilterID INT PATH '$[0]', Name VARCHAR(250) PATH '$[2]')) j
    ON j.FilterID = f.FilterID
  SET f.Name = j.Name;
  INSERT INTO SubCategoryFilter (SubCategoryID, Name)
  SELECT j.SubCategoryID, j.Name
  FROM JSON_TABLE(p_Filters, '$[*]' COLUMNS (FilterID INT PATH '$[0]', SubCategoryID INT PATH '$[1]',
    Name VARCHAR(250) PATH '$[2]')) j
  WHERE IFNULL(j.FilterID, 0) = 0;
  SET p_RetVal = IFNULL(JSON_LENGTH(p_Filters), 0);
END //

CREATE PROCEDURE GetSubCategoryFilters(IN p_SubCategoryID INT)
BEGIN
  SELECT FilterID, SubCategoryID, Name FROM SubCategoryFilter WHERE SubCategoryID = p_SubCategoryID ORDER BY Name;
END //

CREATE PROCEDURE GetFiltersBySubCategoryID(IN p_SubCategoryID INT)
BEGIN
  CALL GetSubCategoryFilters(p_SubCategoryID);
END //

-- Deletes a filter unless items use it; p_Message says which happened.
CREATE PROCEDURE DeleteSubCategoryFilter(IN p_FilterID INT, OUT p_Message VARCHAR(500))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM SubCategoryFilter WHERE FilterID = p_FilterID) THEN
    SET p_Message = 'Filter not found.';
  ELSEIF EXISTS (SELECT 1 FROM APMOBJECT WHERE Filter = p_FilterID) THEN
    SET p_Message = 'Filter is assigned to items and cannot be deleted.';
  ELSE
    DELETE FROM SubCategoryFilter WHERE FilterID = p_FilterID;
    SET p_Message = 'Filter deleted successfully.';
  END IF;
END //

-- ---------------------------------------------------------------------------------------
-- Item admin
-- ---------------------------------------------------------------------------------------
CREATE PROCEDURE GetItemDetails(IN p_ItemID INT, IN p_LanguageID INT)
BEGIN
  SELECT * FROM ItemList WHERE ItemID = p_ItemID AND LanguageID = p_LanguageID;
END //

CREATE PROCEDURE GetObjectStatus()
BEGIN
  SELECT ObjectStatusID, Name FROM ObjectStatus ORDER BY ObjectStatusID;
END //

CREATE PROCEDURE GetAllApmObjectType()
BEGIN
  SELECT APMOBJECTTYPEID, Name FROM APMOBJECTTYPE ORDER BY APMOBJECTTYPEID;
END //

-- Items with stage 1 (Active): one column, the count.
CREATE PROCEDURE GetActiveItemCount()
BEGIN
  SELECT COUNT(*) AS ItemCount FROM APMOBJECT WHERE APMOBJSTAGE = 1;
END //

CREATE PROCEDURE SortItemsOrder(IN p_Itemid VARCHAR(200), IN p_SortOrder VARCHAR(20))
BEGIN
  UPDATE APMOBJECT SET SortOrder = p_SortOrder WHERE ItemID = p_Itemid;
END //

-- The specifications of the item's category with the item's values (Value: the chosen option's name for a dropdown).
CREATE PROCEDURE GetCategoryItemSpecificationListAssigned(IN p_CategoryID INT, IN p_APMOBJECTID VARCHAR(100))
BEGIN
  SELECT s.ItemSpecificationID AS ID, s.Name, IFNULL(t.ControlType, 'Textbox') AS ControlType,
    v.ItemSpecificationOptionID AS OptionID, IFNULL(o.OptionName, v.SpecificationValue) AS Value
  FROM CategoryItemSpecification cs
  JOIN ItemSpecification s ON s.ItemSpecificationID = cs.ItemSpecificationID
  LEFT JOIN ItemSpecificationType t ON t.ItemSpecificationTypeID = s.Type
  LEFT JOIN ItemSpecificationValue v ON v.ItemSpecificationID = s.ItemSpecificationID AND v.APMOBJECTID = p_APMOBJECTID
  LEFT JOIN ItemSpecificationOption o ON o.ItemSpecificationOptionID = v.ItemSpecificationOptionID
  WHERE cs.CategoryID = p_CategoryID
  ORDER BY s.Name;
END //

CREATE PROCEDURE DeleteAssignedItemSpecifications(IN p_APMObjectID VARCHAR(100))
BEGIN
  DELETE FROM ItemSpecificationValue WHERE APMOBJECTID = p_APMObjectID;
END //

-- Stores an item's value of one specification (p_ReturnValue is not used).
CREATE PROCEDURE AssignItemInventoryToSpecification(IN p_APMObjectID VARCHAR(100), IN p_ItemSpecificationID INT,
  IN p_SpecificationValue VARCHAR(500), IN p_ItemSpecificationOptionID INT, IN p_ReturnValue INT)
BEGIN
  INSERT INTO ItemSpecificationValue (APMOBJECTID, ItemSpecificationID, SpecificationValue, ItemSpecificationOptionID)
  VALUES (p_APMObjectID, p_ItemSpecificationID, p_SpecificationValue, IFNULL(p_ItemSpecificationOptionID, 0))
  ON DUPLICATE KEY UPDATE SpecificationValue = p_SpecificationValue,
    ItemSpecificationOptionID = IFNULL(p_ItemSpecificationOptionID, 0);
END //

-- Adds a bullet point (p_BulletID 0) or changes one.
CREATE PROCEDURE AddUpdateBullet(IN p_BulletID INT, IN p_APMOBJECTID VARCHAR(100), IN p_Detail VARCHAR(1000))
BEGIN
  IF IFNULL(p_BulletID, 0) = 0 THEN
    INSERT INTO ItemBullet (APMOBJECTID, Detail) VALUES (p_APMOBJECTID, p_Detail);
  ELSE
    UPDATE ItemBullet SET Detail = p_Detail WHERE BulletID = p_BulletID;
  END IF;
END //

CREATE PROCEDURE GetItemBulletList(IN p_APMOBJECTID VARCHAR(100))
BEGIN
  SELECT BulletID, APMOBJECTID, Detail FROM ItemBullet WHERE APMOBJECTID = p_APMOBJECTID ORDER BY BulletID;
END //

CREATE PROCEDURE DeleteBullet(IN p_BulletID INT)
BEGIN
  DELETE FROM ItemBullet WHERE BulletID = p_BulletID;
END //

-- Adds a comment by p_UserID (p_EquipmentInternalCommentID 0) or changes a comment's text.
CREATE PROCEDURE AddUpdateEquipmentInternalComment(IN p_EquipmentInternalCommentID INT, IN p_APMOBJECTID VARCHAR(100),
  IN p_Comment VARCHAR(1000), IN p_UserID CHAR(36))
BEGIN
  IF IFNULL(p_EquipmentInternalCommentID, 0) = 0 THEN
    INSERT INTO EquipmentInternalComment (APMOBJECTID, Comment, UserID) VALUES (p_APMOBJECTID, p_Comment, p_UserID);
  ELSE
    UPDATE EquipmentInternalComment SET Comment = p_Comment WHERE EquipmentInternalCommentID = p_EquipmentInternalCommentID;
  END IF;
END //

-- An item's comments, newest first, with their writers.
CREATE PROCEDURE GetEquipmentInternalCommentList(IN p_APMOBJECTID VARCHAR(100))
BEGIN
  SELECT c.EquipmentInternalCommentID, c.APMOBJECTID, c.Comment, c.UserID, c.AddedDate,
    TRIM(CONCAT(IFNULL(u.FirstName, ''), ' ', IFNULL(u.LastName, ''))) AS UserName
  FROM EquipmentInternalComment c LEFT JOIN Users u ON u.UserId = c.UserID
  WHERE c.APMOBJECTID = p_APMOBJECTID
  ORDER BY c.AddedDate DESC, c.EquipmentInternalCommentID DESC;
END //

CREATE PROCEDURE DeleteEquipmentInternalComment(IN p_EquipmentInternalCommentID INT)
BEGIN
  DELETE FROM EquipmentInternalComment WHERE EquipmentInternalCommentID = p_EquipmentInternalCommentID;
END //

-- ---------------------------------------------------------------------------------------
-- Item images and attachments
-- ---------------------------------------------------------------------------------------
-- Records an image of an item (the item's first image is its default); an image already recorded under
-- that name keeps its record. p_ObjectImageID_Return is the image's ID.
CREATE PROCEDURE AddItemImageDetails(IN p_APMOBJECTID VARCHAR(100), IN p_ImageName VARCHAR(400),
  OUT p_ObjectImageID_Return INT)
BEGIN
  SET p_ObjectImageID_Return = (SELECT MIN(ObjectImageID) FROM ObjectImage
    WHERE APMOBJECTID = p_APMOBJECTID AND ImageName = p_ImageName);
  IF p_ObjectImageID_Return IS NULL THEN
    INSERT INTO ObjectImage (APMOBJECTID, ImageName, IsDefault, IsActive, SortOrder)
    SELECT p_APMOBJECTID, p_ImageName, COUNT(*) = 0, 1, IFNULL(MAX(SortOrder), 0) + 1
    FROM ObjectImage WHERE APMOBJECTID = p_APMOBJECTID;
    SET p_ObjectImageID_Return = LAST_INSERT_ID();
  END IF;
END //

-- The bulk upload's record of an image (once per item and name).
CREATE PROCEDURE AddStockItemImage(IN p_APMOBJECTID VARCHAR(100), IN p_ImageName VARCHAR(400), IN p_IsActive TINYINT(1))
BEGIN
  INSERT INTO ObjectImage (APMOBJECTID, ImageName, IsDefault, IsActive, SortOrder)
  SELECT p_APMOBJECTID, p_ImageName, COUNT(*) = 0, IFNULL(p_IsActive, 1), IFNULL(MAX(SortOrder), 0) + 1
  FROM ObjectImage WHERE APMOBJECTID = p_APMOBJECTID
  HAVING NOT EXISTS (SELECT 1 FROM ObjectImage WHERE APMOBJECTID = p_APMOBJECTID AND ImageName = p_ImageName);
END //

-- One column: the IDs of the item's images with that name.
CREATE PROCEDURE GetItemImageDetailsByImageName(IN p_APMOBJECTID VARCHAR(100), IN p_ImageName VARCHAR(400))
BEGIN
  SELECT ObjectImageID FROM ObjectImage WHERE APMOBJECTID = p_APMOBJECTID AND ImageName = p_ImageName;
END //

-- The item a bulk-uploaded image belongs to, by stock number.
CREATE PROCEDURE GetStockItemDetails(IN p_ObjectID VARCHAR(100))
BEGIN
  SELECT ItemID, APMOBJECTID, APMOBJSTAGE, APMOBJECTTYPEID, CategoryID, SubCategoryID
  FROM APMOBJECT WHERE APMOBJECTID = p_ObjectID;
END //

CREATE PROCEDURE GetItemImages(IN p_APMOBJECTID VARCHAR(100))
BEGIN
  SELECT ObjectImageID, APMOBJECTID, ImageName, IsDefault, IsActive, SortOrder
  FROM ObjectImage WHERE APMOBJECTID = p_APMOBJECTID
  ORDER BY SortOrder, ObjectImageID;
END //

CREATE PROCEDURE UpdateDefaultImage(IN p_ObjectImageID INT, IN p_APMOBJECTID VARCHAR(100))
BEGIN
  UPDATE ObjectImage SET IsDefault = (ObjectImageID = p_ObjectImageID) WHERE APMOBJECTID = p_APMOBJECTID;
END //

CREATE PROCEDURE SortImageOrder(IN p_ObjectImageID INT, IN p_SortOrder VARCHAR(20))
BEGIN
  UPDATE ObjectImage SET SortOrder = p_SortOrder WHERE ObjectImageID = p_ObjectImageID;
END //

CREATE PROCEDURE DeleteObjectImage(IN p_ObjectImageID INT)
BEGIN
  DELETE FROM ObjectImage WHERE ObjectImageID = p_ObjectImageID;
END //

-- Records an attachment of an item once per file name.
CREATE PROCEDURE AddUpdateAttachment(IN p_APMOBJECTID VARCHAR(100), IN p_FileName VARCHAR(400))
BEGIN
  INSERT INTO ItemAttachment (APMOBJECTID, FileName)
  SELECT p_APMOBJECTID, p_FileName FROM DUAL
  WHERE NOT EXISTS (SELECT 1 FROM ItemAttachment WHERE APMOBJECTID = p_APMOBJECTID AND FileName = p_FileName);
END //

CREATE PROCEDURE GetItemAttachmentList(IN p_APMOBJECTID VARCHAR(100))
BEGIN
  SELECT ItemAttachmentID, APMOBJECTID, FileName FROM ItemAttachment WHERE APMOBJECTID = p_APMOBJECTID
  ORDER BY ItemAttachmentID;
END //

CREATE PROCEDURE DeleteAttachment(IN p_APMOBJECTID VARCHAR(100), IN p_FileName VARCHAR(250))
BEGIN
  DELETE FROM ItemAttachment WHERE APMOBJECTID = p_APMOBJECTID AND FileName = p_FileName;
END //

-- ---------------------------------------------------------------------------------------
-- Item specifications
-- ---------------------------------------------------------------------------------------
-- Adds a specification (p_ItemSpecificationID 0; its new ID comes back there) or updates one. p_IsExists 1 (and
-- nothing saved) when another specification has that name.
CREATE PROCEDURE AddUpdateItemSpecification(INOUT p_ItemSpecificationID INT, IN p_Name VARCHAR(500), IN p_Type INT,
  OUT p_IsExists INT)
BEGIN
  SET p_IsExists = EXISTS (SELECT 1 FROM ItemSpecification
    WHERE Name = p_Name AND ItemSpecificationID <> IFNULL(p_ItemSpecificationID, 0));
  IF p_IsExists = 0 AND IFNULL(p_ItemSpecificationID, 0) = 0 THEN
    INSERT INTO ItemSpecification (Name, Type) VALUES (p_Name, IFNULL(p_Type, 1));
    SET p_ItemSpecificationID = LAST_INSERT_ID();
  ELSEIF p_IsExists = 0 THEN
    UPDATE ItemSpecification SET Name = p_Name, Type = IFNULL(p_Type, 1) WHERE ItemSpecificationID = p_ItemSpecificationID;
  END IF;
END //

CREATE PROCEDURE GetItemSpecificationDetails(IN p_ItemSpecificationID INT)
BEGIN
  SELECT ItemSpecificationID, Name, Type FROM ItemSpecification WHERE ItemSpecificationID = p_ItemSpecificationID;
END //

-- All specifications (p_SubCategoryID 0), or those of the subcategory's category.
CREATE PROCEDURE GetItemSpecificationList(IN p_SubCategoryID INT)
BEGIN
  SELECT s.ItemSpecificationID, s.Name, s.Type FROM ItemSpecification s
  WHERE IFNULL(p_SubCategoryID, 0) = 0 OR s.ItemSpecificationID IN (SELECT cs.ItemSpecificationID
    FROM CategoryItemSpecification cs JOIN SubCategory sc ON sc.CategoryID = cs.CategoryID
    WHERE sc.SubCategoryID = p_SubCategoryID)
  ORDER BY s.Name;
END //

-- Deletes a specification with its options, category assignments and item values.
CREATE PROCEDURE DeleteItemSpecification(IN p_ItemSpecificationID INT)
BEGIN
  DELETE FROM ItemSpecificationValue WHERE ItemSpecificationID = p_ItemSpecificationID;
  DELETE FROM ItemSpecificationOption WHERE ItemSpecificationID = p_ItemSpecificationID;
  DELETE FROM CategoryItemSpecification WHERE ItemSpecificationID = p_ItemSpecificationID;
  DELETE FROM ItemSpecification WHERE ItemSpecificationID = p_ItemSpecificationID;
END //

-- Adds an option to a specification (p_ItemSpecificationOptionID 0; its new ID comes back there) or renames one.
-- p_IsExists 1 (and nothing saved) when another option of the specification has that name.
CREATE PROCEDURE AddUpdateItemSpecificationOption(INOUT p_ItemSpecificationOptionID INT, IN p_ItemSpecificationID INT,
  IN p_OptionName VARCHAR(500), OUT p_IsExists INT)
BEGIN
  IF IFNULL(p_ItemSpecificationOptionID, 0) <> 0 THEN
    SET p_ItemSpecificationID = IFNULL((SELECT ItemSpecificationID FROM ItemSpecificationOption
      WHERE ItemSpecificationOptionID = p_ItemSpecificationOptionID), p_ItemSpecificationID);
  END IF;
  SET p_IsExists = EXISTS (SELECT 1 FROM ItemSpecificationOption WHERE ItemSpecificationID = p_ItemSpecificationID
    AND OptionName = p_OptionName AND ItemSpecificationOptionID <> IFNULL(p_ItemSpecificationOptionID, 0));
  IF p_IsExists = 0 AND IFNULL(p_ItemSpecificationOptionID, 0) = 0 THEN
    INSERT INTO ItemSpecificationOption (ItemSpecificationID, OptionName) VALUES (p_ItemSpecificationID, p_OptionName);
    SET p_ItemSpecificationOptionID = LAST_INSERT_ID();
  ELSEIF p_IsExists = 0 THEN
    UPDATE ItemSpecificationOption SET OptionName = p_OptionName WHERE ItemSpecificationOptionID = p_ItemSpecificationOptionID;
  END IF;
END //

CREATE PROCEDURE GetItemSpecificationOptionDetails(IN p_ItemSpecificationOptionID INT)
BEGIN
  SELECT o.ItemSpecificationOptionID, o.OptionName, o.ItemSpecificationID, s.Name, s.Type
  FROM ItemSpecificationOption o JOIN ItemSpecification s ON s.ItemSpecificationID = o.ItemSpecificationID
  WHERE o.ItemSpecificationOptionID = p_ItemSpecificationOptionID;
END //

CREATE PROCEDURE GetItemSpecificationOptionList(IN p_ItemSpecificationID INT)
BEGIN
  SELECT o.ItemSpecificationOptionID, o.OptionName, o.ItemSpecificationID, s.Name, s.Type
  FROM ItemSpecificationOption o JOIN ItemSpecification s ON s.ItemSpecificationID = o.ItemSpecificationID
  WHERE o.ItemSpecificationID = p_ItemSpecificationID
  ORDER BY o.OptionName;
END //

CREATE PROCEDURE DeleteItemSpecificationOption(IN p_ItemSpecificationOptionID INT)
BEGIN
  UPDATE ItemSpecificationValue SET ItemSpecificationOptionID = 0 WHERE ItemSpecificationOptionID = p_ItemSpecificationOptionID;
  DELETE FROM ItemSpecificationOption WHERE ItemSpecificationOptionID = p_ItemSpecificationOptionID;
END //

CREATE PROCEDURE AssignItemSpecificationToCategory(IN p_ItemSpecificationID INT, IN p_CategoryID INT)
BEGIN
  INSERT IGNORE INTO CategoryItemSpecification (CategoryID, ItemSpecificationID) VALUES (p_CategoryID, p_ItemSpecificationID);
END //

CREATE PROCEDURE GetCategoryItemSpecificationList(IN p_CategoryID INT)
BEGIN
  SELECT s.ItemSpecificationID, s.Name, s.Type
  FROM CategoryItemSpecification cs JOIN ItemSpecification s ON s.ItemSpecificationID = cs.ItemSpecificationID
  WHERE cs.CategoryID = p_CategoryID
  ORDER BY s.Name;
END //

CREATE PROCEDURE DeleteCategoryItemSpecification(IN p_ItemSpecificationID INT, IN p_CategoryID INT)
BEGIN
  DELETE FROM CategoryItemSpecification WHERE ItemSpecificationID = p_ItemSpecificationID AND CategoryID = p_CategoryID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Public catalogue: active categories, subcategories and items (stage 1) in the language asked for
-- ---------------------------------------------------------------------------------------
-- An active subcategory of an active category in each language it has text in
CREATE VIEW SubCategoryList AS
SELECT s.SubCategoryID, s.CategoryID, ml.LanguageID, ml.Name, ml.DisplayName, ml.Description, ml.SEOTitle,
  ml.SEOMetaKeyWords, ml.SEOMetaDescription, s.SortField1, s.SortField2, s.SortField3, s.Image, s.Logo, s.SortOrder,
  cml.Name AS CategoryName, c.SortOrder AS CategorySortOrder
FROM SubCategory s
JOIN SubCategoryML ml ON ml.SubCategoryID = s.SubCategoryID
JOIN Category c ON c.CategoryID = s.CategoryID
JOIN CategoryML cml ON cml.CategoryID = s.CategoryID AND cml.LanguageID = ml.LanguageID
WHERE s.IsActive = 1 AND c.IsActive = 1;

DELIMITER //

CREATE PROCEDURE GetCategoryList(IN p_LanguageID INT)
BEGIN
  SELECT c.CategoryID, ml.LanguageID, ml.Name, ml.DisplayName, ml.Description, ml.SEOTitle, ml.SEOMetaKeyWords,
    ml.SEOMetaDescription, c.Image, c.SortOrder
  FROM Category c JOIN CategoryML ml ON ml.CategoryID = c.CategoryID AND ml.LanguageID = p_LanguageID
  WHERE c.IsActive = 1
  ORDER BY c.SortOrder, ml.Name;
END //

-- The categories with ItemCount, the number of their active items.
CREATE PROCEDURE GetCategoryDetailsWithCount(IN p_LanguageID INT)
BEGIN
  SELECT c.CategoryID, ml.LanguageID, ml.Name, ml.DisplayName, ml.Description, ml.SEOTitle, ml.SEOMetaKeyWords,
    ml.SEOMetaDescription, c.Image, c.SortOrder,
    (SELECT COUNT(*) FROM APMOBJECT o WHERE o.CategoryID = c.CategoryID AND o.APMOBJSTAGE = 1) AS ItemCount
  FROM Category c JOIN CategoryML ml ON ml.CategoryID = c.CategoryID AND ml.LanguageID = p_LanguageID
  WHERE c.IsActive = 1
  ORDER BY c.SortOrder, ml.Name;
END //

CREATE PROCEDURE GetCategoryDetails(IN p_LanguageID INT, IN p_Name VARCHAR(500))
BEGIN
  SELECT c.CategoryID, ml.LanguageID, ml.Name, ml.DisplayName, ml.Description, ml.SEOTitle, ml.SEOMetaKeyWords,
    ml.SEOMetaDescription, c.Image, c.SortOrder
  FROM Category c JOIN CategoryML ml ON ml.CategoryID = c.CategoryID AND ml.LanguageID = p_LanguageID
  WHERE c.IsActive = 1 AND ml.Name = p_Name;
END //

-- The left menu: a category's subcategories, only those with active items in stock when p_InStock.
CREATE PROCEDURE GetSubCategoriesByCategoryIDForLeftMenu(IN p_CategoryID INT, IN p_LanguageID INT, IN p_InStock TINYINT(1))
BEGIN
  SELECT * FROM SubCategoryList s
  WHERE s.LanguageID = p_LanguageID AND s.CategoryID = p_CategoryID
    AND (IFNULL(p_InStock, 0) = 0 OR EXISTS (SELECT 1 FROM APMOBJECT o
      WHERE o.SubCategoryID = s.SubCategoryID AND o.APMOBJSTAGE = 1 AND o.INSTOCK > 0))
  ORDER BY s.SortOrder, s.Name;
END //

-- Every active subcategory with its category's name.
CREATE PROCEDURE GetSubcategoryList(IN p_LanguageID INT)
BEGIN
  SELECT SubCategoryID, CategoryID, CategoryName, Name AS SubCategoryName FROM SubCategoryList
  WHERE LanguageID = p_LanguageID
  ORDER BY CategorySortOrder, SortOrder, Name;
END //

-- The subcategories of the category with that name.
CREATE PROCEDURE GetSubCategoryListBasedCategoryName(IN p_LanguageID INT, IN p_Name VARCHAR(500))
BEGIN
  SELECT * FROM SubCategoryList WHERE LanguageID = p_LanguageID AND CategoryName = p_Name ORDER BY SortOrder, Name;
END //

CREATE PROCEDURE GetSubCategoryDetails(IN p_LanguageID INT, IN p_CategoryName VARCHAR(500), IN p_SubCategoryName VARCHAR(500))
BEGIN
  SELECT * FROM SubCategoryList WHERE LanguageID = p_LanguageID AND CategoryName = p_CategoryName AND Name = p_SubCategoryName;
END //

-- The first subcategory (in sort order) of the category with that name.
CREATE PROCEDURE GetSubCategoryNameBasedCategoryName(IN p_LanguageID INT, IN p_Name VARCHAR(500))
BEGIN
  SELECT * FROM SubCategoryList WHERE LanguageID = p_LanguageID AND CategoryName = p_Name ORDER BY SortOrder, Name LIMIT 1;
END //

-- The active items of a subcategory in their sort order; only those in stock when p_InStock, only those with
-- the filter p_Filter when it is not 0.
CREATE PROCEDURE GetProductListing(IN p_LanguageID INT, IN p_SubCategoryID INT, IN p_InStock TINYINT(1), IN p_Filter INT)
BEGIN
  SELECT * FROM ItemList
  WHERE LanguageID = p_LanguageID AND SubCategoryID = p_SubCategoryID AND APMOBJSTAGE = 1
    AND (IFNULL(p_InStock, 0) = 0 OR INSTOCK > 0) AND (IFNULL(p_Filter, 0) = 0 OR Filter = p_Filter)
  ORDER BY SortOrder, ItemID;
END //

-- Every active item (for the site's product list).
CREATE PROCEDURE GetProductList(IN p_LanguageID INT)
BEGIN
  SELECT * FROM ItemList WHERE LanguageID = p_LanguageID AND APMOBJSTAGE = 1
  ORDER BY CategoryName, SubCategoryName, SortOrder, ItemID;
END //

-- The item's active images, the default one first.
CREATE PROCEDURE GetProductImages(IN p_APMOBJECTID VARCHAR(100))
BEGIN
  SELECT ObjectImageID, APMOBJECTID, ImageName, IsDefault, SortOrder
  FROM ObjectImage WHERE APMOBJECTID = p_APMOBJECTID AND IsActive = 1
  ORDER BY IsDefault DESC, SortOrder, ObjectImageID;
END //

CREATE PROCEDURE GetBulletPoints(IN p_APMOBJECTID VARCHAR(100))
BEGIN
  CALL GetItemBulletList(p_APMOBJECTID);
END //

-- The other active items of the subcategory, each with its first image (the category is not needed).
CREATE PROCEDURE GetRelatedProducts(IN p_LanguageID INT, IN p_CategoryID INT, IN p_SubCategoryID INT,
  IN p_APMOBJECTID VARCHAR(100))
BEGIN
  SELECT APMOBJECTID, ItemImage AS ImageName, APMObjectTitle, NFAARONASKINGPRICE, CategoryName, SubCategoryName
  FROM ItemList
  WHERE LanguageID = p_LanguageID AND SubCategoryID = p_SubCategoryID AND APMOBJSTAGE = 1 AND APMOBJECTID <> p_APMOBJECTID
  ORDER BY SortOrder, ItemID;
END //

-- Active items whose title, manufacturer, model or description (in the site's language, 1) holds the text;
-- none for an empty text.
CREATE PROCEDURE GetSearchResult(IN p_SearchText VARCHAR(500))
BEGIN
  SELECT * FROM ItemList
  WHERE LanguageID = 1 AND APMOBJSTAGE = 1 AND TRIM(IFNULL(p_SearchText, '')) <> ''
    AND (APMObjectTitle LIKE CONCAT('%', TRIM(p_SearchText), '%') OR NFMANUFACTURER LIKE CONCAT('%', TRIM(p_SearchText), '%')
      OR NFMODEL LIKE CONCAT('%', TRIM(p_SearchText), '%') OR APMOBJECTDESCRIPTION LIKE CONCAT('%', TRIM(p_SearchText), '%'))
  ORDER BY SortOrder, ItemID;
END //

-- ---------------------------------------------------------------------------------------
-- Web catalogue stock searches: a stage or type (or category, subcategory) of 0 means any
-- ---------------------------------------------------------------------------------------
CREATE PROCEDURE GetStockItemListForCategorySearch(IN p_CategoryID INT, IN p_SubCategoryID INT, IN p_ItemStage INT,
  IN p_ItemType INT, IN p_LanguageID INT)
BEGIN
  SELECT * FROM ItemList
  WHERE LanguageID = p_LanguageID AND (IFNULL(p_CategoryID, 0) = 0 OR CategoryID = p_CategoryID)
    AND (IFNULL(p_SubCategoryID, 0) = 0 OR SubCategoryID = p_SubCategoryID)
    AND (IFNULL(p_ItemStage, 0) = 0 OR APMOBJSTAGE = p_ItemStage) AND (IFNULL(p_ItemType, 0) = 0 OR APMOBJECTTYPEID = p_ItemType)
  ORDER BY CategoryName, SubCategoryName, SortOrder, ItemID;
END //

-- Items with that stock number, or whose title, manufacturer, model or description holds the keyword; none for
-- an empty keyword.
CREATE PROCEDURE GetStockItemListForKeywordSearch(IN p_Keyword VARCHAR(200), IN p_ItemStage INT, IN p_ItemType INT,
  IN p_LanguageID INT)
BEGIN
  DECLARE k VARCHAR(202) DEFAULT CONCAT('%', TRIM(IFNULL(p_Keyword, '')), '%');
  SELECT * FROM ItemList
  WHERE LanguageID = p_LanguageID AND TRIM(IFNULL(p_Keyword, '')) <> ''
    AND (APMOBJECTID = TRIM(p_Keyword) OR APMObjectTitle LIKE k OR NFMANUFACTURER LIKE k OR NFMODEL LIKE k
      OR APMOBJECTDESCRIPTION LIKE k)
    AND (IFNULL(p_ItemStage, 0) = 0 OR APMOBJSTAGE = p_ItemStage) AND (IFNULL(p_ItemType, 0) = 0 OR APMOBJECTTYPEID = p_ItemType)
  ORDER BY SortOrder, ItemID;
END //

-- Items purchased in the last p_PurchaseBefore days, newest purchase first.
CREATE PROCEDURE GetStockItemListForRcentPurchaseSearch(IN p_ItemStage INT, IN p_PurchaseBefore INT, IN p_ItemType INT,
  IN p_LanguageID INT)
BEGIN
  SELECT * FROM ItemList
  WHERE LanguageID = p_LanguageID AND PurchaseDate >= CURDATE() - INTERVAL IFNULL(p_PurchaseBefore, 0) DAY
    AND (IFNULL(p_ItemStage, 0) = 0 OR APMOBJSTAGE = p_ItemStage) AND (IFNULL(p_ItemType, 0) = 0 OR APMOBJECTTYPEID = p_ItemType)
  ORDER BY PurchaseDate DESC, ItemID;
END //

-- The items of a category and subcategory in their sort order (SortItemsOrder), for sorting them.
CREATE PROCEDURE GetStockItemListForCategorySubcategorySearch(IN p_CategoryID INT, IN p_SubCategoryID INT,
  IN p_ItemStage INT, IN p_LanguageID INT)
BEGIN
  SELECT * FROM ItemList
  WHERE LanguageID = p_LanguageID AND (IFNULL(p_CategoryID, 0) = 0 OR CategoryID = p_CategoryID)
    AND (IFNULL(p_SubCategoryID, 0) = 0 OR SubCategoryID = p_SubCategoryID)
    AND (IFNULL(p_ItemStage, 0) = 0 OR APMOBJSTAGE = p_ItemStage)
  ORDER BY SortOrder, ItemID;
END //

DELIMITER ;

-- (end of catalogue)

-- =======================================================================================
-- Site content: static pages, banners, sections, home page, videos, staff, sitemap
-- =======================================================================================

-- ---------------------------------------------------------------------------------------
-- Static pages: texts per language, destination menus, categories
-- ---------------------------------------------------------------------------------------
CREATE TABLE StaticPage (
  PageID INT AUTO_INCREMENT PRIMARY KEY,
  SortOrder INT NOT NULL DEFAULT 0,
  IsEnable TINYINT(1) NOT NULL DEFAULT 0,
  IsDisplayInMenu TINYINT(1) NOT NULL DEFAULT 0,
  IsDeleted TINYINT(1) NOT NULL DEFAULT 0,
  IconImageName VARCHAR(250) NULL,
  IsOpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  IsDisplayAEKNavigation TINYINT(1) NOT NULL DEFAULT 0,
  IsDisplayOnSitemap TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE StaticPageML (
  PageID INT NOT NULL,
  LanguageID INT NOT NULL,
  Name VARCHAR(255) NOT NULL,
  HeadLine VARCHAR(255) NULL,
  LinkName VARCHAR(255) NULL,
  LinkURL VARCHAR(500) NULL,
  PageDescription LONGTEXT NULL,
  SEOTitle VARCHAR(255) NULL,
  SEOMetaKeyWords VARCHAR(2000) NULL,
  SEOMetaDescription VARCHAR(4000) NULL,
  PRIMARY KEY (PageID, LanguageID)
);

-- Menus of the website a static page can be listed in
CREATE TABLE DestinationMenu (
  DestinationMenuID INT PRIMARY KEY,
  Name VARCHAR(100) NOT NULL
);

CREATE TABLE StaticPageDestinationMenu (
  PageID INT NOT NULL,
  DestinationMenuID INT NOT NULL,
  PRIMARY KEY (PageID, DestinationMenuID)
);

CREATE TABLE StaticPageCategory (
  PageID INT NOT NULL,
  CategoryID INT NOT NULL,
  PRIMARY KEY (PageID, CategoryID)
);

INSERT INTO DestinationMenu (DestinationMenuID, Name) VALUES (1, 'Top Menu'), (2, 'Footer Menu'), (3, 'Services');

-- A page with its texts in one language (pages deleted by DeleteStaticPage are marked IsDeleted)
CREATE VIEW StaticPageView AS
  SELECT p.PageID, p.SortOrder, p.IsEnable, p.IsDisplayInMenu, p.IsDeleted, p.IconImageName, p.IsOpenInNewWindow,
    p.IsDisplayAEKNavigation, p.IsDisplayOnSitemap, ml.LanguageID, ml.Name, ml.HeadLine, ml.LinkName, ml.LinkURL,
    ml.PageDescription, ml.SEOTitle, ml.SEOMetaKeyWords, ml.SEOMetaDescription
  FROM StaticPage p JOIN StaticPageML ml ON ml.PageID = p.PageID;

DELIMITER //

-- Adds a page (p_PageID 0) or updates one; p_PageIDReturn is the page's ID.
CREATE PROCEDURE AddUpdateStaticPage(IN p_PageID INT, IN p_SortOrder INT, IN p_IsEnable TINYINT(1),
  IN p_IsDisplayInMenu TINYINT(1), IN p_IsDeleted TINYINT(1), IN p_IconImageName VARCHAR(250),
  IN p_IsOpenInNewWindow TINYINT(1), IN p_IsDisplayAEKNavigation TINYINT(1), IN p_IsDisplayOnSitemap TINYINT(1),
  OUT p_PageIDReturn INT)
BEGIN
  IF IFNULL(p_PageID, 0) = 0 THEN
    INSERT INTO StaticPage (SortOrder) VALUES (0);
    SET p_PageID = LAST_INSERT_ID();
  END IF;
  UPDATE StaticPage SET SortOrder = IFNULL(p_SortOrder, 0), IsEnable = IFNULL(p_IsEnable, 0),
    IsDisplayInMenu = IFNULL(p_IsDisplayInMenu, 0), IsDeleted = IFNULL(p_IsDeleted, 0), IconImageName = p_IconImageName,
    IsOpenInNewWindow = IFNULL(p_IsOpenInNewWindow, 0), IsDisplayAEKNavigation = IFNULL(p_IsDisplayAEKNavigation, 0),
    IsDisplayOnSitemap = IFNULL(p_IsDisplayOnSitemap, 0)
  WHERE PageID = p_PageID;
  SET p_PageIDReturn = p_PageID;
END //

-- Saves the page's texts in a language (adds them the first time, whatever p_IsAddNew says).
CREATE PROCEDURE AddUpdateStaticPageML(IN p_PageID INT, IN p_LanguageID INT, IN p_Name VARCHAR(255),
  IN p_Headline VARCHAR(255), IN p_LinkName VARCHAR(255), IN p_LinkURL VARCHAR(500), IN p_Description LONGTEXT,
  IN p_SEOTitle VARCHAR(255), IN p_SEOMetaKeyWords VARCHAR(2000), IN p_SEOMetaDescription VARCHAR(4000),
  IN p_IsAddNew TINYINT(1))
BEGIN
  INSERT INTO StaticPageML (PageID, LanguageID, Name, HeadLine, LinkName, LinkURL, PageDescription, SEOTitle,
    SEOMetaKeyWords, SEOMetaDescription)
  VALUES (p_PageID, p_LanguageID, p_Name, p_Headline, p_LinkName, p_LinkURL, p_Description, p_SEOTitle,
    p_SEOMetaKeyWords, p_SEOMetaDescription)
  ON DUPLICATE KEY UPDATE Name = p_Name, HeadLine = p_Headline, LinkName = p_LinkName, LinkURL = p_LinkURL,
    PageDescription = p_Description, SEOTitle = p_SEOTitle, SEOMetaKeyWords = p_SEOMetaKeyWords,
    SEOMetaDescription = p_SEOMetaDescription;
END //

-- The admin list (every page not deleted) or, with p_IsDisplayOnSitemap, the enabled pages for the sitemap.
CREATE PROCEDURE GetStaticPageListML(IN p_LanguageID INT, IN p_IsDisplayOnSitemap TINYINT(1))
BEGIN
  SELECT * FROM StaticPageView
  WHERE LanguageID = p_LanguageID AND IsDeleted = 0
    AND (IFNULL(p_IsDisplayOnSitemap, 0) = 0 OR (IsDisplayOnSitemap = 1 AND IsEnable = 1))
  ORDER BY SortOrder, PageID;
END //

CREATE PROCEDURE GetStaticPageDetailsML(IN p_PageID INT, IN p_LanguageID INT)
BEGIN
  SELECT * FROM StaticPageView WHERE PageID = p_PageID AND LanguageID = p_LanguageID AND IsDeleted = 0;
END //

-- The website's page of that name: enabled and not deleted.
CREATE PROCEDURE GetStaticPageDetailsByName(IN p_Name VARCHAR(255), IN p_LanguageID INT)
BEGIN
  SELECT * FROM StaticPageView
  WHERE Name = p_Name AND LanguageID = p_LanguageID AND IsEnable = 1 AND IsDeleted = 0
  ORDER BY PageID LIMIT 1;
END //

-- Another page (not p_PageID) that has the name in that language; no row when the name is free.
CREATE PROCEDURE GetDuplicateStaticPageDetails(IN p_PageID INT, IN p_LanguageID INT, IN p_Name VARCHAR(255))
BEGIN
  SELECT * FROM StaticPageView
  WHERE Name = p_Name AND LanguageID = p_LanguageID AND IsDeleted = 0 AND PageID <> IFNULL(p_PageID, 0);
END //

-- Enabled pages listed in the Services destination menu (3).
CREATE PROCEDURE GetServicesStaticPagesList(IN p_LanguageID INT)
BEGIN
  SELECT v.* FROM StaticPageView v
  JOIN StaticPageDestinationMenu d ON d.PageID = v.PageID AND d.DestinationMenuID = 3
  WHERE v.LanguageID = p_LanguageID AND v.IsEnable = 1 AND v.IsDeleted = 0
  ORDER BY v.SortOrder, v.PageID;
END //

CREATE PROCEDURE DeleteStaticPage(IN p_PageID INT)
BEGIN
  UPDATE StaticPage SET IsDeleted = 1 WHERE PageID = p_PageID;
END //

CREATE PROCEDURE GetDestinationMenuList()
BEGIN
  SELECT DestinationMenuID, Name FROM DestinationMenu ORDER BY DestinationMenuID;
END //

CREATE PROCEDURE GetStaticPageToDestinationMenuList(IN p_PageID INT)
BEGIN
  SELECT d.DestinationMenuID, d.Name
  FROM StaticPageDestinationMenu pd JOIN DestinationMenu d ON d.DestinationMenuID = pd.DestinationMenuID
  WHERE pd.PageID = p_PageID ORDER BY d.DestinationMenuID;
END //

CREATE PROCEDURE DeleteStaticPageToDestinationMenu(IN p_PageID INT)
BEGIN
  DELETE FROM StaticPageDestinationMenu WHERE PageID = p_PageID;
END //

CREATE PROCEDURE AddStaticPageToDestinationMenu(IN p_PageID INT, IN p_DestinationMenuID INT)
BEGIN
  INSERT IGNORE INTO StaticPageDestinationMenu (PageID, DestinationMenuID) VALUES (p_PageID, p_DestinationMenuID);
END //

-- Active categories with their names in the default language (1).
CREATE PROCEDURE GetActiveCategoryList()
BEGIN
  SELECT c.CategoryID, ml.Name, c.SortOrder
  FROM Category c JOIN CategoryML ml ON ml.CategoryID = c.CategoryID AND ml.LanguageID = 1
  WHERE c.IsActive = 1
  ORDER BY c.SortOrder, ml.Name;
END //

CREATE PROCEDURE GetStaticPageToCategoryList(IN p_PageID INT)
BEGIN
  SELECT c.CategoryID, ml.Name, c.SortOrder
  FROM StaticPageCategory pc JOIN Category c ON c.CategoryID = pc.CategoryID
  LEFT JOIN CategoryML ml ON ml.CategoryID = c.CategoryID AND ml.LanguageID = 1
  WHERE pc.PageID = p_PageID
  ORDER BY c.SortOrder, ml.Name;
END //

CREATE PROCEDURE DeleteStaticPageToCategory(IN p_PageID INT)
BEGIN
  DELETE FROM StaticPageCategory WHERE PageID = p_PageID;
END //

CREATE PROCEDURE AddStaticPageToCategory(IN p_PageID INT, IN p_CategoryID INT)
BEGIN
  INSERT IGNORE INTO StaticPageCategory (PageID, CategoryID) VALUES (p_PageID, p_CategoryID);
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Static page banners (one row per banner and language)
-- ---------------------------------------------------------------------------------------
CREATE TABLE StaticPageBanner (
  BannerID INT AUTO_INCREMENT PRIMARY KEY,
  StaticPageID INT NOT NULL,
  LanguageID INT NOT NULL,
  Image VARCHAR(255) NULL,
  Headline VARCHAR(255) NULL,
  SubHeadline VARCHAR(500) NULL,
  URL VARCHAR(500) NULL,
  BannerAltText VARCHAR(255) NULL,
  Button1Text VARCHAR(500) NULL,
  Button1URL VARCHAR(500) NULL,
  Button2Text VARCHAR(500) NULL,
  Button2URL VARCHAR(500) NULL,
  Button1OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  Button2OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  SortOrder INT NOT NULL DEFAULT 0,
  OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  KEY (StaticPageID)
);

DELIMITER //

-- Adds a banner (p_BannerID 0) or updates one; p_BannerID comes back as the banner's ID, p_ErrorNo 0.
CREATE PROCEDURE InsertUpdate_StaticPageBanner(INOUT p_BannerID INT, IN p_StaticPageID INT, IN p_LanguageID INT,
  IN p_Image VARCHAR(255), IN p_Headline VARCHAR(255), IN p_SubHeadline VARCHAR(500), IN p_URL VARCHAR(500),
  IN p_BannerAltText VARCHAR(255), IN p_Button1Text VARCHAR(500), IN p_Button1URL VARCHAR(500),
  IN p_Button2Text VARCHAR(500), IN p_Button2URL VARCHAR(500), IN p_Button1OpenInNewWindow TINYINT(1),
  IN p_Button2OpenInNewWindow TINYINT(1), IN p_SortOrder INT, IN p_OpenInNewWindow TINYINT(1), OUT p_ErrorNo INT)
BEGIN
  SET p_ErrorNo = 0;
  IF IFNULL(p_BannerID, 0) = 0 THEN
    INSERT INTO StaticPageBanner (StaticPageID, LanguageID) VALUES (p_StaticPageID, p_LanguageID);
    SET p_BannerID = LAST_INSERT_ID();
  END IF;
  UPDATE StaticPageBanner SET StaticPageID = p_StaticPageID, LanguageID = p_LanguageID, Image = p_Image,
    Headline = p_Headline, SubHeadline = p_SubHeadline, URL = p_URL, BannerAltText = p_BannerAltText,
    Button1Text = p_Button1Text, Button1URL = p_Button1URL, Button2Text = p_Button2Text, Button2URL = p_Button2URL,
    Button1OpenInNewWindow = IFNULL(p_Button1OpenInNewWindow, 0), Button2OpenInNewWindow = IFNULL(p_Button2OpenInNewWindow, 0),
    SortOrder = IFNULL(p_SortOrder, 0), OpenInNewWindow = IFNULL(p_OpenInNewWindow, 0)
  WHERE BannerID = p_BannerID;
END //

-- The banner p_BannerID, or with p_BannerID 0 the banners of page p_StaticPageID, in the language.
CREATE PROCEDURE GetStaticPageBanners(IN p_StaticPageID INT, IN p_BannerID INT, IN p_LanguageID INT)
BEGIN
  SELECT BannerID, StaticPageID, Image, Headline, SubHeadline, URL, BannerAltText, Button1Text, Button1URL, Button2Text,
    Button2URL, Button1OpenInNewWindow, Button2OpenInNewWindow, SortOrder, OpenInNewWindow
  FROM StaticPageBanner
  WHERE LanguageID = p_LanguageID
    AND (BannerID = p_BannerID OR (IFNULL(p_BannerID, 0) = 0 AND StaticPageID = p_StaticPageID))
  ORDER BY SortOrder, BannerID;
END //

CREATE PROCEDURE DeleteStaticPageBanners(IN p_BannerID INT)
BEGIN
  DELETE FROM StaticPageBanner WHERE BannerID = p_BannerID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Static page sections. A section has a kind (StaticPageSectionType) and a place on its page;
-- StaticPageSectionML holds its name and content in one language, in the columns its kind uses
-- (its ID is the ID of the kind's record, e.g. FullWidthTextSectionID, GallerySectionID).
-- ---------------------------------------------------------------------------------------
CREATE TABLE StaticPageSectionType (
  SectionTypeID INT NOT NULL,
  LanguageID INT NOT NULL,
  SectionTypeName VARCHAR(100) NOT NULL,
  PRIMARY KEY (SectionTypeID, LanguageID)
);

CREATE TABLE StaticPageSection (
  StaticPageSectionID INT AUTO_INCREMENT PRIMARY KEY,
  StaticPageID INT NOT NULL,
  SectionTypeID INT NOT NULL,
  SortOrder INT NOT NULL DEFAULT 0,
  KEY (StaticPageID)
);

CREATE TABLE StaticPageSectionML (
  ID INT AUTO_INCREMENT UNIQUE KEY,
  StaticPageSectionID INT NOT NULL,
  LanguageID INT NOT NULL,
  StaticPageSectionName VARCHAR(256) NOT NULL,
  PageSectionURL VARCHAR(256) NULL,
  HeadLine VARCHAR(256) NULL,
  SubHeadLine VARCHAR(256) NULL,
  Description LONGTEXT NULL,
  Image VARCHAR(256) NULL,
  ImageAltText VARCHAR(256) NULL,
  VideoURL VARCHAR(1000) NULL,
  Button1Text VARCHAR(500) NULL,
  Button2Text VARCHAR(500) NULL,
  Button1URL VARCHAR(500) NULL,
  Button2URL VARCHAR(500) NULL,
  Button1OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  Button2OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  DisplayButtonsUnder INT NOT NULL DEFAULT 0,
  BannerHeadLine VARCHAR(256) NULL,
  BannerSubHeadLine VARCHAR(256) NULL,
  BannerImageName VARCHAR(256) NULL,
  BannerAltText VARCHAR(256) NULL,
  BannerURL VARCHAR(500) NULL,
  ButtonText VARCHAR(500) NULL,
  PRIMARY KEY (StaticPageSectionID, LanguageID)
);

-- Images of a gallery section (GallerySectionID is the gallery's StaticPageSectionML.ID)
CREATE TABLE SectionGalleryImage (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  GallerySectionID INT NOT NULL,
  Image VARCHAR(256) NULL,
  ImageName VARCHAR(256) NULL,
  ImageAltText VARCHAR(256) NULL,
  SortOrder INT NOT NULL DEFAULT 0,
  KEY (GallerySectionID)
);

INSERT INTO StaticPageSectionType (SectionTypeID, LanguageID, SectionTypeName) VALUES
  (1, 1, 'Full Width Text'), (2, 1, 'Full Width Image'), (3, 1, 'Full Width Video'), (4, 1, 'Text With Image Left'),
  (5, 1, 'Text With Image Right'), (6, 1, 'Text With Video Left'), (7, 1, 'Text With Video Right'), (8, 1, 'Gallery'),
  (9, 1, 'Meet Our Team');

DELIMITER //

-- Saves what every kind of section has: adds the section (p_StaticPageSectionID 0) at the end of its page,
-- saves its name, URL and headlines in the language and sets p_ID to that record's ID. Nothing is saved and
-- p_IsSectionExist is 1 when another section of the page has the name in that language.
CREATE PROCEDURE SaveStaticPageSection(INOUT p_StaticPageSectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256), IN p_PageSectionURL VARCHAR(256),
  IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), OUT p_ID INT, OUT p_IsSectionExist INT)
BEGIN
  SET p_IsSectionExist = 0;
  IF EXISTS (SELECT 1 FROM StaticPageSection s
             JOIN StaticPageSectionML ml ON ml.StaticPageSectionID = s.StaticPageSectionID AND ml.LanguageID = p_LanguageID
             WHERE s.StaticPageID = p_StaticPageID AND ml.StaticPageSectionName = p_StaticPageSectionName
               AND s.StaticPageSectionID <> IFNULL(p_StaticPageSectionID, 0)) THEN
    SET p_IsSectionExist = 1;
  ELSE
    IF IFNULL(p_StaticPageSectionID, 0) = 0 THEN
      INSERT INTO StaticPageSection (StaticPageID, SectionTypeID, SortOrder)
      SELECT p_StaticPageID, p_PageSectionTypeID, IFNULL(MAX(SortOrder), 0) + 1 FROM StaticPageSection
      WHERE StaticPageID = p_StaticPageID;
      SET p_StaticPageSectionID = LAST_INSERT_ID();
    END IF;
    INSERT INTO StaticPageSectionML (StaticPageSectionID, LanguageID, StaticPageSectionName, PageSectionURL, HeadLine, SubHeadLine)
    VALUES (p_StaticPageSectionID, p_LanguageID, p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine)
    ON DUPLICATE KEY UPDATE StaticPageSectionName = p_StaticPageSectionName, PageSectionURL = p_PageSectionURL,
      HeadLine = p_HeadLine, SubHeadLine = p_SubHeadLine;
    SELECT ID INTO p_ID FROM StaticPageSectionML
    WHERE StaticPageSectionID = p_StaticPageSectionID AND LanguageID = p_LanguageID;
  END IF;
END //

CREATE PROCEDURE InsertUpdateFullWidthTextSection(INOUT p_FullWidthTextSectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), IN p_Description LONGTEXT,
  IN p_Button1Text VARCHAR(500), IN p_Button2Text VARCHAR(500), IN p_Button1URL VARCHAR(500), IN p_Button2URL VARCHAR(500),
  IN p_Button1OpenInNewWindow TINYINT(1), IN p_Button2OpenInNewWindow TINYINT(1), OUT p_IsSectionExist INT)
BEGIN
  CALL SaveStaticPageSection(p_StaticPageSectionID, p_PageSectionTypeID, p_StaticPageID, p_LanguageID,
    p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_FullWidthTextSectionID, p_IsSectionExist);
  IF p_IsSectionExist = 0 THEN
    UPDATE StaticPageSectionML SET Description = p_Description, Button1Text = p_Button1Text, Button2Text = p_Button2Text,
      Button1URL = p_Button1URL, Button2URL = p_Button2URL, Button1OpenInNewWindow = IFNULL(p_Button1OpenInNewWindow, 0),
      Button2OpenInNewWindow = IFNULL(p_Button2OpenInNewWindow, 0)
    WHERE ID = p_FullWidthTextSectionID;
  END IF;
END //

CREATE PROCEDURE InsertUpdateFullWidthimgection(INOUT p_FullWidthimgectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256),
  IN p_BannerHeadLine VARCHAR(256), IN p_BannerSubHeadLine VARCHAR(256), IN p_BannerImageName VARCHAR(256),
  IN p_BannerAltText VARCHAR(256), IN p_BannerURL VARCHAR(500), IN p_ButtonText VARCHAR(500), OUT p_IsSectionExist INT)
BEGIN
  CALL SaveStaticPageSection(p_StaticPageSectionID, p_PageSectionTypeID, p_StaticPageID, p_LanguageID,
    p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_FullWidthimgectionID, p_IsSectionExist);
  IF p_IsSectionExist = 0 THEN
    UPDATE StaticPageSectionML SET BannerHeadLine = p_BannerHeadLine, BannerSubHeadLine = p_BannerSubHeadLine,
      BannerImageName = p_BannerImageName, BannerAltText = p_BannerAltText, BannerURL = p_BannerURL, ButtonText = p_ButtonText
    WHERE ID = p_FullWidthimgectionID;
  END IF;
END //

CREATE PROCEDURE InsertUpdateFullWidthVideoSection(INOUT p_FullWidthVideoSectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), IN p_VideoURL VARCHAR(1000),
  OUT p_IsSectionExist INT)
BEGIN
  CALL SaveStaticPageSection(p_StaticPageSectionID, p_PageSectionTypeID, p_StaticPageID, p_LanguageID,
    p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_FullWidthVideoSectionID, p_IsSectionExist);
  IF p_IsSectionExist = 0 THEN
    UPDATE StaticPageSectionML SET VideoURL = p_VideoURL WHERE ID = p_FullWidthVideoSectionID;
  END IF;
END //

-- Text with an image (p_Image set) or a video (p_VideoURL set) on one side: what the four kinds save.
CREATE PROCEDURE SaveTextMediaSection(INOUT p_ID INT, IN p_PageSectionTypeID INT, IN p_StaticPageID INT,
  INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), IN p_Description LONGTEXT,
  IN p_Image VARCHAR(256), IN p_ImageAltText VARCHAR(256), IN p_VideoURL VARCHAR(1000), IN p_Button1Text VARCHAR(500),
  IN p_Button2Text VARCHAR(500), IN p_Button1URL VARCHAR(500), IN p_Button2URL VARCHAR(500),
  IN p_Button1OpenInNewWindow TINYINT(1), IN p_Button2OpenInNewWindow TINYINT(1), IN p_DisplayButtonsUnder INT,
  OUT p_IsSectionExist INT)
BEGIN
  CALL SaveStaticPageSection(p_StaticPageSectionID, p_PageSectionTypeID, p_StaticPageID, p_LanguageID,
    p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_ID, p_IsSectionExist);
  IF p_IsSectionExist = 0 THEN
    UPDATE StaticPageSectionML SET Description = p_Description, Image = p_Image, ImageAltText = p_ImageAltText,
      VideoURL = p_VideoURL, Button1Text = p_Button1Text, Button2Text = p_Button2Text, Button1URL = p_Button1URL,
      Button2URL = p_Button2URL, Button1OpenInNewWindow = IFNULL(p_Button1OpenInNewWindow, 0),
      Button2OpenInNewWindow = IFNULL(p_Button2OpenInNewWindow, 0), DisplayButtonsUnder = IFNULL(p_DisplayButtonsUnder, 0)
    WHERE ID = p_ID;
  END IF;
END //

CREATE PROCEDURE InsertUpdateTextImageLeftSection(INOUT p_TextImageLeftSectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), IN p_Description LONGTEXT,
  IN p_Image VARCHAR(256), IN p_ImageAltText VARCHAR(256), IN p_Button1Text VARCHAR(500), IN p_Button2Text VARCHAR(500),
  IN p_Button1URL VARCHAR(500), IN p_Button2URL VARCHAR(500), IN p_Button1OpenInNewWindow TINYINT(1),
  IN p_Button2OpenInNewWindow TINYINT(1), IN p_DisplayButtonsUnder INT, OUT p_IsSectionExist INT)
BEGIN
  CALL SaveTextMediaSection(p_TextImageLeftSectionID, p_PageSectionTypeID, p_StaticPageID, p_StaticPageSectionID,
    p_LanguageID, p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_Description, p_Image,
    p_ImageAltText, NULL, p_Button1Text, p_Button2Text, p_Button1URL, p_Button2URL, p_Button1OpenInNewWindow,
    p_Button2OpenInNewWindow, p_DisplayButtonsUnder, p_IsSectionExist);
END //

CREATE PROCEDURE InsertUpdateTextImageRightSection(INOUT p_TextImageRightSectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), IN p_Description LONGTEXT,
  IN p_Image VARCHAR(256), IN p_ImageAltText VARCHAR(256), IN p_Button1Text VARCHAR(500), IN p_Button2Text VARCHAR(500),
  IN p_Button1URL VARCHAR(500), IN p_Button2URL VARCHAR(500), IN p_Button1OpenInNewWindow TINYINT(1),
  IN p_Button2OpenInNewWindow TINYINT(1), IN p_DisplayButtonsUnder INT, OUT p_IsSectionExist INT)
BEGIN
  CALL SaveTextMediaSection(p_TextImageRightSectionID, p_PageSectionTypeID, p_StaticPageID, p_StaticPageSectionID,
    p_LanguageID, p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_Description, p_Image,
    p_ImageAltText, NULL, p_Button1Text, p_Button2Text, p_Button1URL, p_Button2URL, p_Button1OpenInNewWindow,
    p_Button2OpenInNewWindow, p_DisplayButtonsUnder, p_IsSectionExist);
END //

CREATE PROCEDURE InsertUpdateTextVideoLeftSection(INOUT p_TextVideoLeftSectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), IN p_Description LONGTEXT,
  IN p_VideoURL VARCHAR(1000), IN p_Button1Text VARCHAR(500), IN p_Button2Text VARCHAR(500), IN p_Button1URL VARCHAR(500),
  IN p_Button2URL VARCHAR(500), IN p_Button1OpenInNewWindow TINYINT(1), IN p_Button2OpenInNewWindow TINYINT(1),
  IN p_DisplayButtonsUnder INT, OUT p_IsSectionExist INT)
BEGIN
  CALL SaveTextMediaSection(p_TextVideoLeftSectionID, p_PageSectionTypeID, p_StaticPageID, p_StaticPageSectionID,
    p_LanguageID, p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_Description, NULL, NULL,
    p_VideoURL, p_Button1Text, p_Button2Text, p_Button1URL, p_Button2URL, p_Button1OpenInNewWindow,
    p_Button2OpenInNewWindow, p_DisplayButtonsUnder, p_IsSectionExist);
END //

CREATE PROCEDURE InsertUpdateTextVideoRightSection(INOUT p_TextVideoRightSectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), IN p_Description LONGTEXT,
  IN p_VideoURL VARCHAR(1000), IN p_Button1Text VARCHAR(500), IN p_Button2Text VARCHAR(500), IN p_Button1URL VARCHAR(500),
  IN p_Button2URL VARCHAR(500), IN p_Button1OpenInNewWindow TINYINT(1), IN p_Button2OpenInNewWindow TINYINT(1),
  IN p_DisplayButtonsUnder INT, OUT p_IsSectionExist INT)
BEGIN
  CALL SaveTextMediaSection(p_TextVideoRightSectionID, p_PageSectionTypeID, p_StaticPageID, p_StaticPageSectionID,
    p_LanguageID, p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_Description, NULL, NULL,
    p_VideoURL, p_Button1Text, p_Button2Text, p_Button1URL, p_Button2URL, p_Button1OpenInNewWindow,
    p_Button2OpenInNewWindow, p_DisplayButtonsUnder, p_IsSectionExist);
END //

-- A gallery (or any section with only a name, URL and headlines); p_GallerySectionID is its ID.
CREATE PROCEDURE InsertUpdateGallerySectionDetails(INOUT p_GallerySectionID INT, IN p_PageSectionTypeID INT,
  IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT, IN p_StaticPageSectionName VARCHAR(256),
  IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256), IN p_SubHeadLine VARCHAR(256), OUT p_IsSectionExist INT)
BEGIN
  CALL SaveStaticPageSection(p_StaticPageSectionID, p_PageSectionTypeID, p_StaticPageID, p_LanguageID,
    p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_GallerySectionID, p_IsSectionExist);
END //

-- Saves the gallery section (adding it when new) and adds (p_GalleryImageID 0) or updates one of its images.
CREATE PROCEDURE InsertUpdateGallerySection(INOUT p_GalleryImageID INT, INOUT p_GallerySectionID INT,
  IN p_PageSectionTypeID INT, IN p_StaticPageID INT, INOUT p_StaticPageSectionID INT, IN p_LanguageID INT,
  IN p_StaticPageSectionName VARCHAR(256), IN p_PageSectionURL VARCHAR(256), IN p_HeadLine VARCHAR(256),
  IN p_SubHeadLine VARCHAR(256), IN p_Image VARCHAR(256), IN p_ImageName VARCHAR(256), IN p_ImageAltText VARCHAR(256),
  IN p_SortOrder INT, OUT p_IsSectionExist INT)
BEGIN
  CALL SaveStaticPageSection(p_StaticPageSectionID, p_PageSectionTypeID, p_StaticPageID, p_LanguageID,
    p_StaticPageSectionName, p_PageSectionURL, p_HeadLine, p_SubHeadLine, p_GallerySectionID, p_IsSectionExist);
  IF p_IsSectionExist = 0 THEN
    IF IFNULL(p_GalleryImageID, 0) = 0 THEN
      INSERT INTO SectionGalleryImage (GallerySectionID) VALUES (p_GallerySectionID);
      SET p_GalleryImageID = LAST_INSERT_ID();
    END IF;
    UPDATE SectionGalleryImage SET GallerySectionID = p_GallerySectionID, Image = p_Image, ImageName = p_ImageName,
      ImageAltText = p_ImageAltText, SortOrder = IFNULL(p_SortOrder, 0)
    WHERE ID = p_GalleryImageID;
  END IF;
END //

CREATE PROCEDURE DeleteImageFromGallerySection(IN p_imageID INT)
BEGIN
  DELETE FROM SectionGalleryImage WHERE ID = p_imageID;
END //

CREATE PROCEDURE GetImageDetailsGallerySection(IN p_ImageID INT, IN p_LanguageID INT)
BEGIN
  SELECT g.ID, g.Image, g.ImageName, g.ImageAltText
  FROM SectionGalleryImage g JOIN StaticPageSectionML ml ON ml.ID = g.GallerySectionID AND ml.LanguageID = p_LanguageID
  WHERE g.ID = p_ImageID;
END //

CREATE PROCEDURE GetGalleryImages(IN p_StaticPageSectionID INT, IN p_LanguageID INT)
BEGIN
  SELECT g.ID, g.Image, g.ImageName, g.ImageAltText
  FROM SectionGalleryImage g JOIN StaticPageSectionML ml ON ml.ID = g.GallerySectionID AND ml.LanguageID = p_LanguageID
  WHERE ml.StaticPageSectionID = p_StaticPageSectionID
  ORDER BY g.SortOrder, g.ID;
END //

CREATE PROCEDURE GetGalleryImagesByPageSectionId(IN p_pageSectionID INT, IN p_LanguageID INT)
BEGIN
  CALL GetGalleryImages(p_pageSectionID, p_LanguageID);
END //

CREATE PROCEDURE GetGalleryImagesByGalleryID(IN p_SectionGalleryID INT, IN p_LanguageID INT)
BEGIN
  SELECT g.ID, g.Image, g.ImageName, g.ImageAltText
  FROM SectionGalleryImage g JOIN StaticPageSectionML ml ON ml.ID = g.GallerySectionID AND ml.LanguageID = p_LanguageID
  WHERE g.GallerySectionID = p_SectionGalleryID
  ORDER BY g.SortOrder, g.ID;
END //

CREATE PROCEDURE GetStaticPageSectionTypes(IN p_LanguageID INT)
BEGIN
  SELECT SectionTypeID, SectionTypeName FROM StaticPageSectionType WHERE LanguageID = p_LanguageID ORDER BY SectionTypeID;
END //

-- The sections of a page in their order, named in the language.
CREATE PROCEDURE GetStaticPageSection(IN p_StaticPageID INT, IN p_LanguageID INT)
BEGIN
  SELECT s.StaticPageSectionID, s.StaticPageID, s.SectionTypeID, ml.StaticPageSectionName, s.SortOrder
  FROM StaticPageSection s
  LEFT JOIN StaticPageSectionML ml ON ml.StaticPageSectionID = s.StaticPageSectionID AND ml.LanguageID = p_LanguageID
  WHERE s.StaticPageID = p_StaticPageID
  ORDER BY s.SortOrder, s.StaticPageSectionID;
END //

-- A section of any kind with everything it has in the language (ID 0 when it has nothing in that language yet).
CREATE PROCEDURE GetStaticPageSectionDetails(IN p_StaticPageSectionID INT, IN p_LanguageID INT)
BEGIN
  SELECT IFNULL(ml.ID, 0) AS ID, s.StaticPageSectionID, s.StaticPageID, s.SectionTypeID, s.SortOrder,
    ml.StaticPageSectionName, ml.PageSectionURL, ml.HeadLine, ml.SubHeadLine, ml.Description, ml.Image, ml.ImageAltText,
    ml.VideoURL, ml.Button1Text, ml.Button2Text, ml.Button1URL, ml.Button2URL,
    AsBit(ml.Button1OpenInNewWindow) AS Button1OpenInNewWindow, AsBit(ml.Button2OpenInNewWindow) AS Button2OpenInNewWindow,
    IFNULL(ml.DisplayButtonsUnder, 0) AS DisplayButtonsUnder, ml.BannerHeadLine, ml.BannerSubHeadLine, ml.BannerImageName,
    ml.BannerAltText, ml.BannerURL, ml.ButtonText
  FROM StaticPageSection s
  LEFT JOIN StaticPageSectionML ml ON ml.StaticPageSectionID = s.StaticPageSectionID AND ml.LanguageID = p_LanguageID
  WHERE s.StaticPageSectionID = p_StaticPageSectionID;
END //

CREATE PROCEDURE UpdateStaticPageSectionOrder(IN p_StaticPageSectionID INT, IN p_SotrOrder INT)
BEGIN
  UPDATE StaticPageSection SET SortOrder = p_SotrOrder WHERE StaticPageSectionID = p_StaticPageSectionID;
END //

-- Deletes the section with its texts and gallery images.
CREATE PROCEDURE DeleteStaticPageSection(IN p_StaticPageSectionID INT)
BEGIN
  DELETE g FROM SectionGalleryImage g JOIN StaticPageSectionML ml ON ml.ID = g.GallerySectionID
  WHERE ml.StaticPageSectionID = p_StaticPageSectionID;
  DELETE FROM StaticPageSectionML WHERE StaticPageSectionID = p_StaticPageSectionID;
  DELETE FROM StaticPageSection WHERE StaticPageSectionID = p_StaticPageSectionID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Home page slides and bottom banners (texts per language)
-- ---------------------------------------------------------------------------------------
CREATE TABLE HomePageImage (
  ImageID INT AUTO_INCREMENT PRIMARY KEY,
  ImageName VARCHAR(250) NULL,
  SortOrder INT NOT NULL DEFAULT 0,
  IsEnable INT NOT NULL DEFAULT 0,
  Button1OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  Button2OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  Button3OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  Button1NavigateUrl VARCHAR(200) NULL,
  Button2NavigateUrl VARCHAR(200) NULL,
  Button3NavigateUrl VARCHAR(200) NULL
);

CREATE TABLE HomePageImageML (
  ImageID INT NOT NULL,
  LanguageID INT NOT NULL,
  ImageHeading VARCHAR(200) NULL,
  ImageSubHeading VARCHAR(200) NULL,
  Button1Text VARCHAR(200) NULL,
  Button2Text VARCHAR(200) NULL,
  Button3Text VARCHAR(200) NULL,
  ImageAlt VARCHAR(200) NULL,
  Description VARCHAR(500) NULL,
  PRIMARY KEY (ImageID, LanguageID)
);

CREATE TABLE HomeBottomBanner (
  ImageID INT AUTO_INCREMENT PRIMARY KEY,
  BackGroundImageName VARCHAR(250) NULL,
  ImageName VARCHAR(250) NULL,
  SortOrder INT NOT NULL DEFAULT 0,
  IsEnable INT NOT NULL DEFAULT 0,
  Button1OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  Button2OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  Button3OpenInNewWindow TINYINT(1) NOT NULL DEFAULT 0,
  Button1NavigateUrl VARCHAR(200) NULL,
  Button2NavigateUrl VARCHAR(200) NULL,
  Button3NavigateUrl VARCHAR(200) NULL
);

CREATE TABLE HomeBottomBannerML (
  ImageID INT NOT NULL,
  LanguageID INT NOT NULL,
  ImageHeading VARCHAR(200) NULL,
  ImageSubHeading VARCHAR(200) NULL,
  Button1Text VARCHAR(200) NULL,
  Button2Text VARCHAR(200) NULL,
  Button3Text VARCHAR(200) NULL,
  ImageAlt VARCHAR(200) NULL,
  SubHeadLine VARCHAR(500) NULL,
  PRIMARY KEY (ImageID, LanguageID)
);

CREATE VIEW HomePageImageView AS
  SELECT i.ImageID, i.ImageID AS HomePageImageID, i.ImageName, i.SortOrder, i.IsEnable, i.Button1OpenInNewWindow,
    i.Button2OpenInNewWindow, i.Button3OpenInNewWindow, i.Button1NavigateUrl, i.Button2NavigateUrl, i.Button3NavigateUrl,
    ml.LanguageID, ml.ImageHeading, ml.ImageSubHeading, ml.Button1Text, ml.Button2Text, ml.Button3Text, ml.ImageAlt,
    ml.Description
  FROM HomePageImage i JOIN HomePageImageML ml ON ml.ImageID = i.ImageID;

CREATE VIEW HomeBottomBannerView AS
  SELECT b.ImageID, b.ImageID AS HomeBottomBannerID, b.BackGroundImageName, b.ImageName, b.SortOrder, b.IsEnable,
    b.Button1OpenInNewWindow, b.Button2OpenInNewWindow, b.Button3OpenInNewWindow, b.Button1NavigateUrl,
    b.Button2NavigateUrl, b.Button3NavigateUrl, ml.LanguageID, ml.ImageHeading, ml.ImageSubHeading, ml.Button1Text,
    ml.Button2Text, ml.Button3Text, ml.ImageAlt, ml.SubHeadLine
  FROM HomeBottomBanner b JOIN HomeBottomBannerML ml ON ml.ImageID = b.ImageID;

DELIMITER //

-- Adds a slide (p_ImageID 0) or updates one; p_NewImageID is the slide's ID.
CREATE PROCEDURE AddupdateHomePageImage(IN p_ImageID INT, IN p_ImageName VARCHAR(250), IN p_SortOrder INT,
  IN p_IsEnable INT, IN p_Button1OpenInNewWindow TINYINT(1), IN p_Button2OpenInNewWindow TINYINT(1),
  IN p_Button3OpenInNewWindow TINYINT(1), IN p_Button1NavigateUrl VARCHAR(200), IN p_Button2NavigateUrl VARCHAR(200),
  IN p_Button3NavigateUrl VARCHAR(200), OUT p_NewImageID INT)
BEGIN
  IF IFNULL(p_ImageID, 0) = 0 THEN
    INSERT INTO HomePageImage (SortOrder) VALUES (0);
    SET p_ImageID = LAST_INSERT_ID();
  END IF;
  UPDATE HomePageImage SET ImageName = p_ImageName, SortOrder = IFNULL(p_SortOrder, 0), IsEnable = IFNULL(p_IsEnable, 0),
    Button1OpenInNewWindow = IFNULL(p_Button1OpenInNewWindow, 0), Button2OpenInNewWindow = IFNULL(p_Button2OpenInNewWindow, 0),
    Button3OpenInNewWindow = IFNULL(p_Button3OpenInNewWindow, 0), Button1NavigateUrl = p_Button1NavigateUrl,
    Button2NavigateUrl = p_Button2NavigateUrl, Button3NavigateUrl = p_Button3NavigateUrl
  WHERE ImageID = p_ImageID;
  SET p_NewImageID = p_ImageID;
END //

-- Saves the slide's texts in a language (the navigate URLs are the slide's, saved by AddupdateHomePageImage).
CREATE PROCEDURE AddUpdateHomePageImageML(IN p_ImageID INT, IN p_ImageHeading VARCHAR(200), IN p_ImageSubHeading VARCHAR(200),
  IN p_Button1Text VARCHAR(200), IN p_Button2Text VARCHAR(200), IN p_Button3Text VARCHAR(200), IN p_LanguageID INT,
  IN p_ImageAlt VARCHAR(200), IN p_Button1NavigateUrl VARCHAR(200), IN p_Button2NavigateUrl VARCHAR(200),
  IN p_Button3NavigateUrl VARCHAR(200), IN p_Description VARCHAR(500))
BEGIN
  INSERT INTO HomePageImageML (ImageID, LanguageID, ImageHeading, ImageSubHeading, Button1Text, Button2Text, Button3Text,
    ImageAlt, Description)
  VALUES (p_ImageID, p_LanguageID, p_ImageHeading, p_ImageSubHeading, p_Button1Text, p_Button2Text, p_Button3Text,
    p_ImageAlt, p_Description)
  ON DUPLICATE KEY UPDATE ImageHeading = p_ImageHeading, ImageSubHeading = p_ImageSubHeading, Button1Text = p_Button1Text,
    Button2Text = p_Button2Text, Button3Text = p_Button3Text, ImageAlt = p_ImageAlt, Description = p_Description;
END //

-- Enabled slides for the website
CREATE PROCEDURE GetHomePageManagementList(IN p_LanguageID INT)
BEGIN
  SELECT * FROM HomePageImageView WHERE LanguageID = p_LanguageID AND IsEnable = 1 ORDER BY SortOrder, ImageID;
END //

CREATE PROCEDURE GetHomePageManagementListAdmin(IN p_LanguageID INT)
BEGIN
  SELECT * FROM HomePageImageView WHERE LanguageID = p_LanguageID ORDER BY SortOrder, ImageID;
END //

-- The slide with the texts the admin edits (language 1, which AddupdateHomePageImageInformation saves).
CREATE PROCEDURE EditHomePageManagementList(IN p_ImageID INT)
BEGIN
  SELECT * FROM HomePageImageView WHERE ImageID = p_ImageID AND LanguageID = 1;
END //

-- Switches the slide between enabled and disabled.
CREATE PROCEDURE UpdateStatusForHomePageImageManagement(IN p_ImageID INT)
BEGIN
  UPDATE HomePageImage SET IsEnable = IF(IsEnable = 1, 0, 1) WHERE ImageID = p_ImageID;
END //

-- Adds a bottom banner (p_ImageID 0) or updates one; p_NewImageID is the banner's ID.
CREATE PROCEDURE AddupdateHomeBottomBanner(IN p_ImageID INT, IN p_BackGroundImageName VARCHAR(250),
  IN p_ImageName VARCHAR(250), IN p_SortOrder INT, IN p_IsEnable INT, IN p_Button1OpenInNewWindow TINYINT(1),
  IN p_Button2OpenInNewWindow TINYINT(1), IN p_Button3OpenInNewWindow TINYINT(1), IN p_Button1NavigateUrl VARCHAR(200),
  IN p_Button2NavigateUrl VARCHAR(200), IN p_Button3NavigateUrl VARCHAR(200), OUT p_NewImageID INT)
BEGIN
  IF IFNULL(p_ImageID, 0) = 0 THEN
    INSERT INTO HomeBottomBanner (SortOrder) VALUES (0);
    SET p_ImageID = LAST_INSERT_ID();
  END IF;
  UPDATE HomeBottomBanner SET BackGroundImageName = p_BackGroundImageName, ImageName = p_ImageName,
    SortOrder = IFNULL(p_SortOrder, 0), IsEnable = IFNULL(p_IsEnable, 0),
    Button1OpenInNewWindow = IFNULL(p_Button1OpenInNewWindow, 0), Button2OpenInNewWindow = IFNULL(p_Button2OpenInNewWindow, 0),
    Button3OpenInNewWindow = IFNULL(p_Button3OpenInNewWindow, 0), Button1NavigateUrl = p_Button1NavigateUrl,
    Button2NavigateUrl = p_Button2NavigateUrl, Button3NavigateUrl = p_Button3NavigateUrl
  WHERE ImageID = p_ImageID;
  SET p_NewImageID = p_ImageID;
END //

-- Saves the banner's texts in a language (the navigate URLs are the banner's, saved by AddupdateHomeBottomBanner).
CREATE PROCEDURE AddUpdateHomeBottomBannerML(IN p_ImageID INT, IN p_ImageHeading VARCHAR(200),
  IN p_ImageSubHeading VARCHAR(200), IN p_Button1Text VARCHAR(200), IN p_Button2Text VARCHAR(200),
  IN p_Button3Text VARCHAR(200), IN p_LanguageID INT, IN p_ImageAlt VARCHAR(200), IN p_Button1NavigateUrl VARCHAR(200),
  IN p_Button2NavigateUrl VARCHAR(200), IN p_Button3NavigateUrl VARCHAR(200), IN p_SubHeadLine VARCHAR(500))
BEGIN
  INSERT INTO HomeBottomBannerML (ImageID, LanguageID, ImageHeading, ImageSubHeading, Button1Text, Button2Text, Button3Text,
    ImageAlt, SubHeadLine)
  VALUES (p_ImageID, p_LanguageID, p_ImageHeading, p_ImageSubHeading, p_Button1Text, p_Button2Text, p_Button3Text,
    p_ImageAlt, p_SubHeadLine)
  ON DUPLICATE KEY UPDATE ImageHeading = p_ImageHeading, ImageSubHeading = p_ImageSubHeading, Button1Text = p_Button1Text,
    Button2Text = p_Button2Text, Button3Text = p_Button3Text, ImageAlt = p_ImageAlt, SubHeadLine = p_SubHeadLine;
END //

-- Enabled bottom banners for the website
CREATE PROCEDURE GetHomeBottomBanerList(IN p_LanguageID INT)
BEGIN
  SELECT * FROM HomeBottomBannerView WHERE LanguageID = p_LanguageID AND IsEnable = 1 ORDER BY SortOrder, ImageID;
END //

CREATE PROCEDURE GetHomeBottomBanerListAdmin(IN p_LanguageID INT)
BEGIN
  SELECT * FROM HomeBottomBannerView WHERE LanguageID = p_LanguageID ORDER BY SortOrder, ImageID;
END //

-- The banner with the texts the admin edits (language 1, which AddUpdateHomeBottomBannerMLInformation saves).
CREATE PROCEDURE EditHomeBottomBanerList(IN p_ImageID INT)
BEGIN
  SELECT * FROM HomeBottomBannerView WHERE ImageID = p_ImageID AND LanguageID = 1;
END //

-- Switches the banner between enabled and disabled.
CREATE PROCEDURE UpdateStatusForHomeBottomBaner(IN p_ImageID INT)
BEGIN
  UPDATE HomeBottomBanner SET IsEnable = IF(IsEnable = 1, 0, 1) WHERE ImageID = p_ImageID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Video library and staff profiles
-- ---------------------------------------------------------------------------------------
CREATE TABLE VideoLibrary (
  VideoLibraryID INT AUTO_INCREMENT PRIMARY KEY,
  Title VARCHAR(200) NOT NULL,
  Link VARCHAR(200) NULL,
  Description LONGTEXT NULL,
  IsEnable TINYINT(1) NOT NULL DEFAULT 0,
  IsDeleted TINYINT(1) NOT NULL DEFAULT 0,
  SortOrder INT NOT NULL DEFAULT 0
);

CREATE TABLE StaffProfile (
  StaffProfileID INT AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  Designation VARCHAR(200) NULL,
  Description LONGTEXT NULL,
  Email VARCHAR(200) NULL,
  Image VARCHAR(500) NULL,
  SEOTitle VARCHAR(500) NULL,
  SEOMetaDescription VARCHAR(500) NULL,
  SEOMetaKeyWords VARCHAR(500) NULL,
  IsActive INT NOT NULL DEFAULT 0,
  SortOrder INT NOT NULL DEFAULT 0
);

-- The title and text of the staff page (one row)
CREATE TABLE StaffProfilePage (
  StaffProfilePageID INT AUTO_INCREMENT PRIMARY KEY,
  StaffProfilePageTitle VARCHAR(200) NULL,
  StaffProfilePageDescription LONGTEXT NULL
);

DELIMITER //

-- Adds a video at the end of the list (p_VideoLibraryID 0) or updates one.
CREATE PROCEDURE AddUpdateVideoLibrary(IN p_VideoLibraryID INT, IN p_Title VARCHAR(200), IN p_Link VARCHAR(200),
  IN p_Description LONGTEXT, IN p_IsEnable TINYINT(1), IN p_IsDeleted TINYINT(1))
BEGIN
  IF IFNULL(p_VideoLibraryID, 0) = 0 THEN
    INSERT INTO VideoLibrary (Title, SortOrder) SELECT p_Title, IFNULL(MAX(SortOrder), 0) + 1 FROM VideoLibrary;
    SET p_VideoLibraryID = LAST_INSERT_ID();
  END IF;
  UPDATE VideoLibrary SET Title = p_Title, Link = p_Link, Description = p_Description, IsEnable = IFNULL(p_IsEnable, 0),
    IsDeleted = IFNULL(p_IsDeleted, 0)
  WHERE VideoLibraryID = p_VideoLibraryID;
END //

-- Every video not deleted, in order (admin)
CREATE PROCEDURE GetVideoLibraryList()
BEGIN
  SELECT VideoLibraryID, Title, Link, Description, IsEnable, IsDeleted FROM VideoLibrary
  WHERE IsDeleted = 0 ORDER BY SortOrder, VideoLibraryID;
END //

CREATE PROCEDURE GetVideoLibraryListForWebsite()
BEGIN
  SELECT VideoLibraryID, Title, Link, Description, IsEnable, IsDeleted FROM VideoLibrary
  WHERE IsEnable = 1 AND IsDeleted = 0 ORDER BY SortOrder, VideoLibraryID;
END //

CREATE PROCEDURE EditVideoLibraryDetails(IN p_VideoLibraryID INT)
BEGIN
  SELECT VideoLibraryID, Title, Link, Description, IsEnable, IsDeleted FROM VideoLibrary
  WHERE VideoLibraryID = p_VideoLibraryID;
END //

-- The website's videos with that title
CREATE PROCEDURE GetVideoLibraryDetailsByTitle(IN p_Title VARCHAR(200))
BEGIN
  SELECT VideoLibraryID, Title, Link, Description, IsEnable, IsDeleted FROM VideoLibrary
  WHERE Title = p_Title AND IsEnable = 1 AND IsDeleted = 0 ORDER BY SortOrder, VideoLibraryID;
END //

CREATE PROCEDURE DeleteVideoLibraryDetails(IN p_VideoLibraryID INT)
BEGIN
  UPDATE VideoLibrary SET IsDeleted = 1 WHERE VideoLibraryID = p_VideoLibraryID AND IsDeleted = 0;
END //

CREATE PROCEDURE SortVideoLibraryOrder(IN p_VideoLibraryID INT, IN p_SortOrder INT)
BEGIN
  UPDATE VideoLibrary SET SortOrder = p_SortOrder WHERE VideoLibraryID = p_VideoLibraryID;
END //

-- Adds a staff member at the end of the list (p_StaffProfileID 0) or updates one.
CREATE PROCEDURE AddUpdateStaffProfile(IN p_StaffProfileID INT, IN p_Name VARCHAR(200), IN p_Designation VARCHAR(200),
  IN p_Description LONGTEXT, IN p_Email VARCHAR(200), IN p_Image VARCHAR(500), IN p_SEOTitle VARCHAR(500),
  IN p_SEODescription VARCHAR(500), IN p_SEOMetaKeyword VARCHAR(500), IN p_IsActive INT)
BEGIN
  IF IFNULL(p_StaffProfileID, 0) = 0 THEN
    INSERT INTO StaffProfile (Name, SortOrder) SELECT p_Name, IFNULL(MAX(SortOrder), 0) + 1 FROM StaffProfile;
    SET p_StaffProfileID = LAST_INSERT_ID();
  END IF;
  UPDATE StaffProfile SET Name = p_Name, Designation = p_Designation, Description = p_Description, Email = p_Email,
    Image = p_Image, SEOTitle = p_SEOTitle, SEOMetaDescription = p_SEODescription, SEOMetaKeyWords = p_SEOMetaKeyword,
    IsActive = IFNULL(p_IsActive, 0)
  WHERE StaffProfileID = p_StaffProfileID;
END //

-- Every staff member in order (admin)
CREATE PROCEDURE GetStaffProfileList()
BEGIN
  SELECT StaffProfileID, Name, Designation, Description, Email, Image, SEOTitle, SEOMetaDescription, SEOMetaKeyWords, IsActive
  FROM StaffProfile ORDER BY SortOrder, StaffProfileID;
END //

CREATE PROCEDURE GetStaffProfileListForWebSite()
BEGIN
  SELECT StaffProfileID, Name, Designation, Description, Email, Image, SEOTitle, SEOMetaDescription, SEOMetaKeyWords, IsActive
  FROM StaffProfile WHERE IsActive = 1 ORDER BY SortOrder, StaffProfileID;
END //

CREATE PROCEDURE EditStaffProfileDetails(IN p_StaffProfileID INT)
BEGIN
  SELECT StaffProfileID, Name, Designation, Description, Email, Image, SEOTitle, SEOMetaDescription, SEOMetaKeyWords, IsActive
  FROM StaffProfile WHERE StaffProfileID = p_StaffProfileID;
END //

CREATE PROCEDURE DeleteStaffProfileData(IN p_StaffProfileID INT)
BEGIN
  DELETE FROM StaffProfile WHERE StaffProfileID = p_StaffProfileID;
END //

CREATE PROCEDURE SortStaffProfileSortOrder(IN p_StaffProfileID INT, IN p_SortOrder INT)
BEGIN
  UPDATE StaffProfile SET SortOrder = p_SortOrder WHERE StaffProfileID = p_StaffProfileID;
END //

-- Saves the staff page's title and text; the page has one row, which p_StaffProfilePageID 0 adds the first time.
CREATE PROCEDURE AddUpdateStaffProfilePageInformation(IN p_StaffProfilePageID INT, IN p_StaffProfilePageTitle VARCHAR(200),
  IN p_StaffProfilePageDescription LONGTEXT)
BEGIN
  IF IFNULL(p_StaffProfilePageID, 0) = 0 THEN
    SET p_StaffProfilePageID = (SELECT MIN(StaffProfilePageID) FROM StaffProfilePage);
  END IF;
  IF p_StaffProfilePageID IS NULL THEN
    INSERT INTO StaffProfilePage (StaffProfilePageTitle, StaffProfilePageDescription)
    VALUES (p_StaffProfilePageTitle, p_StaffProfilePageDescription);
  ELSE
    UPDATE StaffProfilePage SET StaffProfilePageTitle = p_StaffProfilePageTitle,
      StaffProfilePageDescription = p_StaffProfilePageDescription
    WHERE StaffProfilePageID = p_StaffProfilePageID;
  END IF;
END //

CREATE PROCEDURE GetStaffProfilePageInformation()
BEGIN
  SELECT StaffProfilePageID, StaffProfilePageTitle, StaffProfilePageDescription FROM StaffProfilePage
  ORDER BY StaffProfilePageID LIMIT 1;
END //

CREATE PROCEDURE GetStaffProfilePageInfo()
BEGIN
  CALL GetStaffProfilePageInformation();
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Sitemap: active categories, subcategories, items and item images in a language
-- ---------------------------------------------------------------------------------------
DELIMITER //

-- Every active subcategory with its active category, in order.
CREATE PROCEDURE GetCatgroyAndRelatedSubcategoryList(IN p_LanguageID INT)
BEGIN
  SELECT cml.Name AS CategoryName, sml.Name AS SubCategoryName
  FROM SubCategory s
  JOIN SubCategoryML sml ON sml.SubCategoryID = s.SubCategoryID AND sml.LanguageID = p_LanguageID
  JOIN Category c ON c.CategoryID = s.CategoryID
  JOIN CategoryML cml ON cml.CategoryID = c.CategoryID AND cml.LanguageID = p_LanguageID
  WHERE s.IsActive = 1 AND c.IsActive = 1
  ORDER BY c.SortOrder, cml.Name, s.SortOrder, sml.Name;
END //

-- Every active item (stage 1) with the names of its category and subcategory.
CREATE PROCEDURE GetCatgroySubcategoryProductList(IN p_LanguageID INT)
BEGIN
  SELECT o.ItemID, o.APMOBJECTID, ml.APMObjectTitle, o.CategoryID, o.SubCategoryID, cml.Name AS CategoryName,
    sml.Name AS SubCategoryName
  FROM APMOBJECT o
  JOIN APMOBJECTML ml ON ml.ItemID = o.ItemID AND ml.LanguageID = p_LanguageID
  JOIN Category c ON c.CategoryID = o.CategoryID AND c.IsActive = 1
  JOIN CategoryML cml ON cml.CategoryID = o.CategoryID AND cml.LanguageID = p_LanguageID
  JOIN SubCategory s ON s.SubCategoryID = o.SubCategoryID AND s.IsActive = 1
  JOIN SubCategoryML sml ON sml.SubCategoryID = o.SubCategoryID AND sml.LanguageID = p_LanguageID
  WHERE o.APMOBJSTAGE = 1
  ORDER BY c.SortOrder, s.SortOrder, o.SortOrder, o.ItemID;
END //

-- Every active image of an active item: ItemImage is the image file's name.
CREATE PROCEDURE GenerateSiteMapImages(IN p_LanguageID INT)
BEGIN
  SELECT o.ItemID, o.APMOBJECTID, ml.APMObjectTitle, i.ImageName AS ItemImage
  FROM APMOBJECT o
  JOIN APMOBJECTML ml ON ml.ItemID = o.ItemID AND ml.LanguageID = p_LanguageID
  JOIN ObjectImage i ON i.APMOBJECTID = o.APMOBJECTID AND i.IsActive = 1
  WHERE o.APMOBJSTAGE = 1
  ORDER BY o.ItemID, i.IsDefault DESC, i.SortOrder, i.ObjectImageID;
END //

-- The same images for the image sitemap: ItemImage is the path under the item image folder ("/" + file name).
CREATE PROCEDURE GenerateSiteMapImageTags(IN p_LanguageID INT)
BEGIN
  SELECT o.ItemID, o.APMOBJECTID, ml.APMObjectTitle, CONCAT('/', i.ImageName) AS ItemImage
  FROM APMOBJECT o
  JOIN APMOBJECTML ml ON ml.ItemID = o.ItemID AND ml.LanguageID = p_LanguageID
  JOIN ObjectImage i ON i.APMOBJECTID = o.APMOBJECTID AND i.IsActive = 1
  WHERE o.APMOBJSTAGE = 1
  ORDER BY o.ItemID, i.IsDefault DESC, i.SortOrder, i.ObjectImageID;
END //

DELIMITER ;

-- (end of content)

-- =======================================================================================
-- Sales: users, contacts, request info, sell-your-equipment leads, quotes, email-us, admin menu
-- =======================================================================================

-- ---------------------------------------------------------------------------------------
-- Users: login times, forgotten passwords, salesmen
-- ---------------------------------------------------------------------------------------
DELIMITER //

CREATE PROCEDURE DeleteUser(IN p_UserID CHAR(36))
BEGIN
  DELETE FROM UserMenuDetails WHERE UserID = p_UserID;
  DELETE FROM Users WHERE UserId = p_UserID;
END //

CREATE PROCEDURE SetLoginDetails(IN p_UserID CHAR(36))
BEGIN
  UPDATE Users SET LastLoginDate = NOW() WHERE UserId = p_UserID;
END //

CREATE PROCEDURE SetLogoutDetails(IN p_UserID CHAR(36))
BEGIN
  UPDATE Users SET LastLogoutDate = NOW() WHERE UserId = p_UserID;
END //

-- No row for an unknown user name.
CREATE PROCEDURE GetUserDetailsForSendEmail(IN p_UserName VARCHAR(200))
BEGIN
  SELECT UserName, Email FROM Users WHERE UserName = p_UserName;
END //

-- The new password that a forgotten-password mail sends.
CREATE PROCEDURE UpdateUserPassword(IN p_UserName VARCHAR(200), IN p_Password VARCHAR(200))
BEGIN
  UPDATE Users SET Password = p_Password WHERE UserName = p_UserName;
END //

-- The active salesmen (not disabled), by name.
CREATE PROCEDURE GetListOfSalesPersonForRequestForm()
BEGIN
  SELECT UserId AS UserID, UserName, FirstName, LastName, Email, PhoneNo, Image, IsActiveSalesman
  FROM Users WHERE IsActiveSalesman = 1 AND DisableUser = 0 AND DisableUserForSales = 0
  ORDER BY FirstName, LastName;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Accounts (companies), contacts and request-info requests
-- ---------------------------------------------------------------------------------------
CREATE TABLE Account (
  AccountID INT AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(255) NOT NULL,
  WebSiteURL VARCHAR(255) NULL,
  CreatedBy CHAR(36) NULL,
  UpdatedBy CHAR(36) NULL,
  CreatedFrom VARCHAR(50) NULL,
  LastChangedSource VARCHAR(50) NULL,
  CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (Name)
);

-- The company is the contact's account (AccountID 0: none).
CREATE TABLE Contact (
  ContactID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL DEFAULT 0,
  WebsiteURL VARCHAR(510) NULL,
  FirstName VARCHAR(200) NULL,
  LastName VARCHAR(250) NULL,
  Title VARCHAR(250) NULL,
  Salutation VARCHAR(50) NULL,
  Address1 VARCHAR(1000) NULL,
  Address2 VARCHAR(1000) NULL,
  City VARCHAR(250) NULL,
  State VARCHAR(100) NULL,
  ZipCode VARCHAR(50) NULL,
  CountryID INT NOT NULL DEFAULT 0,
  Email VARCHAR(250) NULL,
  SecEmail VARCHAR(250) NULL,
  Phone VARCHAR(100) NULL,
  Phone2 VARCHAR(100) NULL,
  Fax VARCHAR(100) NULL,
  Mobile VARCHAR(100) NULL,
  IsActive INT NOT NULL DEFAULT 1,
  CreatedBy CHAR(36) NULL,
  UpdatedBy CHAR(36) NULL,
  CreatedFrom VARCHAR(50) NULL,
  LastChangedSource VARCHAR(50) NULL,
  ProjectLocation VARCHAR(50) NULL,
  CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdatedDate DATETIME NULL,
  KEY (LastName, FirstName)
);

-- Where a contact came from (one row per web request that made a quote)
CREATE TABLE ContactSource (
  ContactSourceID INT AUTO_INCREMENT PRIMARY KEY,
  ContactID INT NOT NULL,
  SourceName VARCHAR(100) NOT NULL,
  CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (ContactID)
);

-- The categories and subcategories a contact is interested in
CREATE TABLE ContactInterest (
  ContactID INT NOT NULL,
  CategoryID INT NOT NULL,
  SubCategoryID INT NOT NULL,
  PRIMARY KEY (ContactID, CategoryID, SubCategoryID)
);

CREATE TABLE RequestInfo (
  RequestInfoID INT AUTO_INCREMENT PRIMARY KEY,
  APMOBJECTID VARCHAR(100) NOT NULL,
  Comments VARCHAR(510) NULL,
  ContactID INT NOT NULL,
  CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (ContactID)
);

DELIMITER //

-- The account of the company named p_AccountName, added when there is none; no account (0) for no name.
CREATE PROCEDURE GetAccountID(IN p_AccountName VARCHAR(255), IN p_WebSiteURL VARCHAR(255), IN p_CreatedBy CHAR(36),
  IN p_UpdatedBy CHAR(36), IN p_CreatedFrom VARCHAR(50), IN p_LastChangedSource VARCHAR(50), OUT p_AccountIDReturn INT)
BEGIN
  SET p_AccountIDReturn = 0;
  IF TRIM(IFNULL(p_AccountName, '')) <> '' THEN
    SELECT MIN(AccountID) INTO p_AccountIDReturn FROM Account WHERE Name = TRIM(p_AccountName);
    IF p_AccountIDReturn IS NULL THEN
      INSERT INTO Account (Name, WebSiteURL, CreatedBy, UpdatedBy, CreatedFrom, LastChangedSource)
      VALUES (TRIM(p_AccountName), p_WebSiteURL, p_CreatedBy, p_UpdatedBy, p_CreatedFrom, p_LastChangedSource);
      SET p_AccountIDReturn = LAST_INSERT_ID();
    END IF;
  END IF;
END //

-- The oldest contact with this first name, last name and company (ContactID only: read as BLL Contact).
CREATE PROCEDURE GetCurrentContactDetailsByNameAndCompany(IN p_FirstName VARCHAR(200), IN p_LastName VARCHAR(200),
  IN p_Company VARCHAR(200))
BEGIN
  SELECT c.ContactID
  FROM Contact c LEFT JOIN Account a ON a.AccountID = c.AccountID
  WHERE c.FirstName = p_FirstName AND c.LastName = p_LastName AND IFNULL(a.Name, '') = TRIM(IFNULL(p_Company, ''))
  ORDER BY c.ContactID LIMIT 1;
END //

-- Adds a contact (p_ContactID 0) or updates one; p_ContactID_Return is its ID, p_ErrorNo 0 when saved,
-- 1 for an unknown contact.
CREATE PROCEDURE InsertUpdateContactNew(IN p_ContactID INT, IN p_AccountID INT, IN p_WebsiteURL VARCHAR(510),
  IN p_FirstName VARCHAR(200), IN p_LastName VARCHAR(250), IN p_Title VARCHAR(250), IN p_Salutation VARCHAR(50),
  IN p_Address1 VARCHAR(1000), IN p_Address2 VARCHAR(1000), IN p_City VARCHAR(250), IN p_State VARCHAR(100),
  IN p_ZipCode VARCHAR(50), IN p_CountryID INT, IN p_Email VARCHAR(250), IN p_SecEmail VARCHAR(250),
  IN p_Phone VARCHAR(100), IN p_Phone2 VARCHAR(100), IN p_Fax VARCHAR(100), IN p_Mobile VARCHAR(100),
  IN p_IsActive INT, IN p_CreatedBy CHAR(36), IN p_UpdatedBy CHAR(36), IN p_CreatedFrom VARCHAR(50),
  IN p_LastChangedSource VARCHAR(50), IN p_ProjectLocation VARCHAR(50), OUT p_ContactID_Return INT, OUT p_ErrorNo INT)
BEGIN
  SET p_ErrorNo = 0;
  IF IFNULL(p_ContactID, 0) = 0 THEN
    INSERT INTO Contact (CreatedBy, CreatedFrom) VALUES (p_CreatedBy, p_CreatedFrom);
    SET p_ContactID = LAST_INSERT_ID();
  ELSEIF NOT EXISTS (SELECT 1 FROM Contact WHERE ContactID = p_ContactID) THEN
    SET p_ErrorNo = 1;
    SET p_ContactID = 0;
  END IF;
  SET p_ContactID_Return = p_ContactID;
  UPDATE Contact SET AccountID = IFNULL(p_AccountID, 0), WebsiteURL = p_WebsiteURL, FirstName = p_FirstName,
    LastName = p_LastName, Title = p_Title, Salutation = p_Salutation, Address1 = p_Address1, Address2 = p_Address2,
    City = p_City, State = p_State, ZipCode = p_ZipCode, CountryID = IFNULL(p_CountryID, 0), Email = p_Email,
    SecEmail = p_SecEmail, Phone = p_Phone, Phone2 = p_Phone2, Fax = p_Fax, Mobile = p_Mobile,
    IsActive = IFNULL(p_IsActive, 1), UpdatedBy = p_UpdatedBy, LastChangedSource = p_LastChangedSource,
    ProjectLocation = p_ProjectLocation, UpdatedDate = NOW()
  WHERE ContactID = p_ContactID;
END //

-- A contact with its company (account name) and country name.
CREATE PROCEDURE GetContactDetails(IN p_ContactID INT)
BEGIN
  SELECT c.ContactID, c.AccountID, a.Name AS Company, c.WebsiteURL, c.FirstName, c.LastName, c.Title, c.Salutation,
    c.Address1, c.Address2, c.City, c.State, c.ZipCode, c.CountryID, co.CountryName AS Country, c.Email, c.SecEmail,
    c.Phone, c.Phone2, c.Fax, c.Mobile, c.IsActive, c.CreatedFrom, c.LastChangedSource, c.ProjectLocation
  FROM Contact c
  LEFT JOIN Account a ON a.AccountID = c.AccountID
  LEFT JOIN Country co ON co.CountryID = c.CountryID
  WHERE c.ContactID = p_ContactID;
END //

-- A contact's request for more information about an item.
CREATE PROCEDURE InsertRequestInfo(IN p_APMOBJECTID VARCHAR(100), IN p_Comments VARCHAR(510), IN p_ContactID INT)
BEGIN
  INSERT INTO RequestInfo (APMOBJECTID, Comments, ContactID) VALUES (p_APMOBJECTID, p_Comments, p_ContactID);
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Quotes: lookups, quotes, their items and notes
-- ---------------------------------------------------------------------------------------
CREATE TABLE CRMStatus (
  CRMStatusID INT PRIMARY KEY,
  CRMStatusName VARCHAR(100) NOT NULL
);

CREATE TABLE OpportunityFunnelStage (
  OpportunityFunnelStageID INT PRIMARY KEY,
  StageName VARCHAR(100) NOT NULL
);

CREATE TABLE InterestType (
  InterestID INT PRIMARY KEY,
  InterestName VARCHAR(100) NOT NULL
);

-- Where a quote request comes from; 5 (the pizza equipment website) makes a "pizza quote".
CREATE TABLE QuoteFrom (
  QuoteFromID INT PRIMARY KEY,
  Name VARCHAR(100) NOT NULL
);

INSERT INTO CRMStatus (CRMStatusID, CRMStatusName) VALUES
  (1, 'Saved'), (2, 'Sent'), (3, 'Follow Up'), (4, 'Won'), (5, 'Lost');
INSERT INTO OpportunityFunnelStage (OpportunityFunnelStageID, StageName) VALUES
  (1, 'Lead'), (2, 'Qualified'), (3, 'Proposal'), (4, 'Negotiation'), (5, 'Closed');
INSERT INTO InterestType (InterestID, InterestName) VALUES (1, 'Hot'), (2, 'Warm'), (3, 'Cold');
INSERT INTO QuoteFrom (QuoteFromID, Name) VALUES
  (1, 'Website'), (2, 'Phone'), (3, 'eBay'), (4, 'Machinery Trader'), (5, 'Pizza website');

-- Status: 1 open, 2 sent, 3 no quote. The quote's salesman is AssignedTo, else the user who made it.
CREATE TABLE Quotation (
  QuotationID INT AUTO_INCREMENT PRIMARY KEY,
  QuoteID VARCHAR(100) NOT NULL,
  ContactID INT NOT NULL DEFAULT 0,
  InterestID INT NOT NULL DEFAULT 0,
  WebsiteID INT NOT NULL DEFAULT 1,
  EstimateSalePrice DECIMAL(18,2) NOT NULL DEFAULT 0,
  EstimateCloseDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CustomerComments LONGTEXT NULL,
  CRMNotes LONGTEXT NULL,
  CcList LONGTEXT NULL,
  QuoteFrom INT NOT NULL DEFAULT 1,
  IsRental TINYINT(1) NOT NULL DEFAULT 0,
  IsLease TINYINT(1) NOT NULL DEFAULT 0,
  IsEbayLead TINYINT(1) NOT NULL DEFAULT 0,
  IsMachineryTrader TINYINT(1) NOT NULL DEFAULT 0,
  CreatedBy CHAR(36) NULL,
  UpdatedBy CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  LanguageID INT NOT NULL DEFAULT 1,
  CoverLetter LONGTEXT NULL,
  SalesRepresentativeComments LONGTEXT NULL,
  CustomerLink VARCHAR(500) NULL,
  CRMStatusID INT NOT NULL DEFAULT 1,
  OpportunityFunnelStageID INT NOT NULL DEFAULT 0,
  Keywords VARCHAR(4000) NULL,
  IsMakeOfferRequest TINYINT(1) NOT NULL DEFAULT 0,
  MakeOfferID INT NOT NULL DEFAULT 0,
  IsRequestInfo TINYINT(1) NOT NULL DEFAULT 0,
  RequestInfoID INT NOT NULL DEFAULT 0,
  AutoQuoteLink VARCHAR(2000) NULL,
  FollowUpDate DATETIME NULL,
  Status INT NOT NULL DEFAULT 1,
  AssignedTo CHAR(36) NULL,
  AssignReasonID INT NULL,
  RequestAssignedBy INT NULL,
  DealerID INT NULL,
  IsLookedUp TINYINT(1) NOT NULL DEFAULT 0,
  SentDate DATETIME NULL,
  CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdatedDate DATETIME NULL,
  UNIQUE KEY (QuoteID),
  KEY (ContactID)
);

-- ItemID is the item's stock number (APMOBJECTID).
CREATE TABLE QuoteItem (
  QuoteItemID INT AUTO_INCREMENT PRIMARY KEY,
  QuotationID INT NOT NULL,
  ItemID VARCHAR(100) NOT NULL,
  QuotePrice DECIMAL(18,2) NOT NULL DEFAULT 0,
  LanguageID INT NOT NULL DEFAULT 1,
  ItemDesc LONGTEXT NULL,
  ItemNote LONGTEXT NULL,
  KEY (QuotationID)
);

CREATE TABLE QuoteNote (
  QuoteNoteID INT AUTO_INCREMENT PRIMARY KEY,
  QuotationID INT NOT NULL,
  Notes LONGTEXT NULL,
  CreatedBy CHAR(36) NULL,
  CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (QuotationID)
);

-- A quote with the columns Quote reads, plus its salesman, contact name and company for the lists.
CREATE VIEW QuoteView AS
SELECT q.QuotationID, q.QuoteID, q.ContactID, q.InterestID, q.WebsiteID, q.EstimateSalePrice, q.EstimateCloseDate,
  q.CustomerComments, q.CRMNotes, q.CcList, q.QuoteFrom, q.IsRental, q.IsLease AS IsLeasing, q.IsEbayLead,
  q.IsMachineryTrader, q.CreatedBy, q.UpdatedBy, q.LanguageID, q.CoverLetter, q.SalesRepresentativeComments,
  q.CustomerLink, q.CRMStatusID, q.OpportunityFunnelStageID, q.Keywords, q.IsMakeOfferRequest, q.MakeOfferID,
  q.IsRequestInfo, q.RequestInfoID, q.AutoQuoteLink, q.FollowUpDate, q.Status, q.IsLookedUp, q.CreatedDate,
  IFNULL(q.AssignedTo, q.CreatedBy) AS SalesmanID, CONCAT_WS(' ', c.FirstName, c.LastName) AS ContactName,
  c.Email AS ContactEmail, a.Name AS Company
FROM Quotation q
LEFT JOIN Contact c ON c.ContactID = q.ContactID
LEFT JOIN Account a ON a.AccountID = c.AccountID;

DELIMITER //

CREATE PROCEDURE GetCRMStatusList()
BEGIN
  SELECT CRMStatusID, CRMStatusName FROM CRMStatus ORDER BY CRMStatusID;
END //

CREATE PROCEDURE GetFunnelStage()
BEGIN
  SELECT OpportunityFunnelStageID, StageName FROM OpportunityFunnelStage ORDER BY OpportunityFunnelStageID;
END //

CREATE PROCEDURE GetInterestTypeList()
BEGIN
  SELECT InterestID, InterestName FROM InterestType ORDER BY InterestID;
END //

CREATE PROCEDURE GetQuoteFrom()
BEGIN
  SELECT QuoteFromID, Name FROM QuoteFrom ORDER BY QuoteFromID;
END //

-- The number of quotes with this quote ID.
CREATE PROCEDURE CheckIsQuoteIDAlreadyExists(IN p_QuoteID VARCHAR(100))
BEGIN
  SELECT COUNT(*) FROM Quotation WHERE QuoteID = p_QuoteID;
END //

-- Adds a quote (p_QuotationID 0, with its new p_QuoteID and p_CustomerLink) or updates one (its QuoteID, link
-- and creator stay); p_QuotationID_Return is its ID (0 for an unknown quote). p_FollowUpDate is text:
-- empty, "MM/dd/yyyy hh:mm:ss AM", "MM/dd/yyyy HH:mm:ss" or "yyyy-MM-dd HH:mm:ss".
CREATE PROCEDURE InsertUpdateQuote(IN p_ContactID INT, IN p_InterestID INT, IN p_WebsiteID INT,
  IN p_EstimateSalePrice DECIMAL(18,2), IN p_EstimateCloseDate DATETIME, IN p_CustomerComments LONGTEXT,
  IN p_CRMNotes LONGTEXT, IN p_CcList LONGTEXT, IN p_QuoteID VARCHAR(100), IN p_QuoteFrom INT, IN p_QuotationID INT,
  IN p_IsRental TINYINT(1), IN p_IsLease TINYINT(1), IN p_IsEbayLead TINYINT(1), IN p_IsMachineryTrader TINYINT(1),
  IN p_CreatedBy CHAR(36), IN p_UpdatedBy CHAR(36), IN p_LanguageID INT, IN p_CoverLetter LONGTEXT,
  IN p_SalesRepresentativeComments LONGTEXT, IN p_CustomerLink VARCHAR(500), IN p_CRMStatusID INT,
  IN p_OpportunityFunnelStageID INT, IN p_Keywords VARCHAR(4000), IN p_IsMakeOfferRequest TINYINT(1),
  IN p_MakeOfferID INT, IN p_IsRequestInfo TINYINT(1), IN p_RequestInfoID INT, IN p_AutoQuoteLink VARCHAR(2000),
  IN p_FollowUpDate VARCHAR(100), INOUT p_QuotationID_Return INT)
BEGIN
  DECLARE v_FollowUpDate DATETIME DEFAULT NULL;
  IF IFNULL(p_FollowUpDate, '') <> '' THEN
    SET v_FollowUpDate = CASE WHEN p_FollowUpDate LIKE '%M' THEN STR_TO_DATE(p_FollowUpDate, '%m/%d/%Y %h:%i:%s %p')
      WHEN p_FollowUpDate LIKE '____-%' THEN STR_TO_DATE(p_FollowUpDate, '%Y-%m-%d %H:%i:%s')
      ELSE STR_TO_DATE(p_FollowUpDate, '%m/%d/%Y %H:%i:%s') END;
  END IF;
  IF IFNULL(p_QuotationID, 0) = 0 THEN
    INSERT INTO Quotation (QuoteID, CustomerLink, CreatedBy) VALUES (p_QuoteID, p_CustomerLink, p_CreatedBy);
    SET p_QuotationID = LAST_INSERT_ID();
  ELSEIF NOT EXISTS (SELECT 1 FROM Quotation WHERE QuotationID = p_QuotationID) THEN
    SET p_QuotationID = 0;
  END IF;
  SET p_QuotationID_Return = p_QuotationID;
  UPDATE Quotation SET ContactID = IFNULL(p_ContactID, 0), InterestID = IFNULL(p_InterestID, 0),
    WebsiteID = IFNULL(p_WebsiteID, 1), EstimateSalePrice = IFNULL(p_EstimateSalePrice, 0),
    EstimateCloseDate = IFNULL(p_EstimateCloseDate, NOW()), CustomerComments = p_CustomerComments, CRMNotes = p_CRMNotes,
    CcList = p_CcList, QuoteFrom = IFNULL(NULLIF(p_QuoteFrom, 0), 1), IsRental = IFNULL(p_IsRental, 0),
    IsLease = IFNULL(p_IsLease, 0), IsEbayLead = IFNULL(p_IsEbayLead, 0), IsMachineryTrader = IFNULL(p_IsMachineryTrader, 0),
    UpdatedBy = IFNULL(p_UpdatedBy, '00000000-0000-0000-0000-000000000000'), LanguageID = IFNULL(p_LanguageID, 1),
    CoverLetter = p_CoverLetter, SalesRepresentativeComments = p_SalesRepresentativeComments,
    CRMStatusID = IFNULL(NULLIF(p_CRMStatusID, 0), 1), OpportunityFunnelStageID = IFNULL(p_OpportunityFunnelStageID, 0),
    Keywords = p_Keywords, IsMakeOfferRequest = IFNULL(p_IsMakeOfferRequest, 0), MakeOfferID = IFNULL(p_MakeOfferID, 0),
    IsRequestInfo = IFNULL(p_IsRequestInfo, 0), RequestInfoID = IFNULL(p_RequestInfoID, 0),
    AutoQuoteLink = p_AutoQuoteLink, FollowUpDate = v_FollowUpDate, UpdatedDate = NOW()
  WHERE QuotationID = p_QuotationID;
END //

-- Records that a contact came from a web request; p_ContactSourceID_Return is the record's ID.
CREATE PROCEDURE InsertContactSourceWebRequest(IN p_ContactID INT, OUT p_ContactSourceID_Return INT)
BEGIN
  INSERT INTO ContactSource (ContactID, SourceName) VALUES (p_ContactID, 'Web Request');
  SET p_ContactSourceID_Return = LAST_INSERT_ID();
END //

CREATE PROCEDURE InsertQuoteItem(IN p_QuotationID INT, IN p_ItemID VARCHAR(100), IN p_QuotePrice DECIMAL(18,2),
  IN p_LanguageID INT, IN p_ItemDesc LONGTEXT, IN p_ItemNote LONGTEXT, INOUT p_QuoteItemID_Return INT)
BEGIN
  INSERT INTO QuoteItem (QuotationID, ItemID, QuotePrice, LanguageID, ItemDesc, ItemNote)
  VALUES (p_QuotationID, p_ItemID, IFNULL(p_QuotePrice, 0), IFNULL(p_LanguageID, 1), p_ItemDesc, p_ItemNote);
  SET p_QuoteItemID_Return = LAST_INSERT_ID();
END //

CREATE PROCEDURE DeleteAllItemsOfQuotation(IN p_QuotationID INT)
BEGIN
  DELETE FROM QuoteItem WHERE QuotationID = p_QuotationID;
END //

-- The quote's estimated sale price becomes the total of its items' prices.
CREATE PROCEDURE UpdateEstSalesForQuote(IN p_QuotationID INT)
BEGIN
  UPDATE Quotation SET EstimateSalePrice = (SELECT IFNULL(SUM(QuotePrice), 0) FROM QuoteItem WHERE QuotationID = p_QuotationID)
  WHERE QuotationID = p_QuotationID;
END //

CREATE PROCEDURE GetQuoteItems(IN p_QuotationID INT)
BEGIN
  SELECT ItemID, QuotePrice, ItemDesc, ItemNote FROM QuoteItem WHERE QuotationID = p_QuotationID ORDER BY QuoteItemID;
END //

-- The active items among the stock numbers of p_ObjectID, a list like 'A1','B2' (quotes inside doubled),
-- as quote items: the asking price and the title in the default language.
CREATE PROCEDURE GetStockItemDetailsForQuotations(IN p_ObjectID VARCHAR(2000))
BEGIN
  SELECT o.APMOBJECTID AS ItemID, o.NFAARONASKINGPRICE AS QuotePrice, ml.APMObjectTitle AS ItemDesc
  FROM APMOBJECT o LEFT JOIN APMOBJECTML ml ON ml.ItemID = o.ItemID AND ml.LanguageID = 1
  WHERE o.APMOBJSTAGE = 1 AND FIND_IN_SET(CONCAT('''', REPLACE(o.APMOBJECTID, '''', ''''''), ''''), p_ObjectID) > 0
  ORDER BY o.APMOBJECTID;
END //

-- A quote by its ID (the quote keeps its own language).
CREATE PROCEDURE GetQuotationDetails(IN p_QuotationID INT, IN p_LanguageID INT)
BEGIN
  SELECT * FROM QuoteView WHERE QuotationID = p_QuotationID;
END //

CREATE PROCEDURE GetQuotationDetailsByQuoteID(IN p_QuoteID VARCHAR(100), IN p_LanguageID INT)
BEGIN
  SELECT * FROM QuoteView WHERE QuoteID = p_QuoteID;
END //

CREATE PROCEDURE GetQuotationsListForContact(IN p_LanguageID INT, IN p_ContactID INT)
BEGIN
  SELECT * FROM QuoteView WHERE ContactID = p_ContactID ORDER BY QuotationID DESC;
END //

-- Filters shared by the quote lists: p_Status 0 any; p_View 0 any, 1 looked up by the customer, 2 not yet;
-- p_IsEBAYLead 1 only eBay leads; p_QuoteFrom 0 any source. No specialists are kept: p_SpecialistsID is not used.
CREATE PROCEDURE GetQuotationsListForView(IN p_UserID CHAR(36), IN p_LanguageID INT, IN p_Status INT, IN p_View INT,
  IN p_IsEBAYLead TINYINT(1), IN p_QuoteFrom INT, IN p_SpecialistsID INT)
BEGIN
  SELECT * FROM QuoteView
  WHERE SalesmanID = p_UserID AND (IFNULL(p_Status, 0) = 0 OR Status = p_Status)
    AND (IFNULL(p_View, 0) = 0 OR IsLookedUp = (p_View = 1)) AND (IFNULL(p_IsEBAYLead, 0) = 0 OR IsEbayLead = 1)
    AND (IFNULL(p_QuoteFrom, 0) = 0 OR QuoteFrom = p_QuoteFrom)
  ORDER BY QuotationID DESC;
END //

-- Every salesman's quotes, filtered as in GetQuotationsListForView.
CREATE PROCEDURE GetQuotationsListForAdminForView(IN p_LanguageID INT, IN p_Status INT, IN p_View INT,
  IN p_IsEBAYLead TINYINT(1), IN p_QuoteFrom INT)
BEGIN
  SELECT * FROM QuoteView
  WHERE (IFNULL(p_Status, 0) = 0 OR Status = p_Status)
    AND (IFNULL(p_View, 0) = 0 OR IsLookedUp = (p_View = 1)) AND (IFNULL(p_IsEBAYLead, 0) = 0 OR IsEbayLead = 1)
    AND (IFNULL(p_QuoteFrom, 0) = 0 OR QuoteFrom = p_QuoteFrom)
  ORDER BY QuotationID DESC;
END //

-- The pizza quotes (from the pizza website, source 5), filtered as in GetQuotationsListForAdminForView.
CREATE PROCEDURE GetPizzaQuotationsList(IN p_LanguageID INT, IN p_Status INT, IN p_View INT,
  IN p_IsEBAYLead TINYINT(1), IN p_QuoteFrom INT)
BEGIN
  SELECT * FROM QuoteView
  WHERE QuoteFrom = 5 AND (IFNULL(p_Status, 0) = 0 OR Status = p_Status)
    AND (IFNULL(p_View, 0) = 0 OR IsLookedUp = (p_View = 1)) AND (IFNULL(p_IsEBAYLead, 0) = 0 OR IsEbayLead = 1)
    AND (IFNULL(p_QuoteFrom, 0) = 0 OR QuoteFrom = p_QuoteFrom)
  ORDER BY QuotationID DESC;
END //

-- The processed (sent or no quote) quotes of a salesman (an empty p_UserID: everyone's), 20 a page from
-- p_PageIndex 1. p_SearchText matches the quote ID, the contact's name, email and company; p_Date
-- ("MM/dd/yyyy" or "yyyy-MM-dd") the day the quote was made; p_InterestID, p_crmStatus, p_QuoteFrom 0 any;
-- p_IsPizzaQuote 1 only pizza quotes; p_View and p_IsEBAYLead as in GetQuotationsListForView.
-- p_sortExpression: QuoteID, ContactName, EstimateSalePrice or (anything else) the date made; p_newSortOrder ASC or DESC.
CREATE PROCEDURE GetProcessedQuotationsList(IN p_LanguageID INT, IN p_UserID CHAR(36), IN p_SearchText VARCHAR(1000),
  IN p_Date VARCHAR(1000), IN p_sortExpression VARCHAR(1000), IN p_newSortOrder VARCHAR(30), IN p_View INT,
  IN p_IsEBAYLead TINYINT(1), IN p_InterestID INT, IN p_crmStatus INT, IN p_PageIndex INT, IN p_QuoteFrom INT,
  IN p_SpecialistsID INT, IN p_IsPizzaQuote INT)
BEGIN
  DECLARE v_Day DATE DEFAULT NULL;
  DECLARE v_Asc TINYINT(1) DEFAULT UPPER(IFNULL(p_newSortOrder, '')) = 'ASC';
  DECLARE v_Sort VARCHAR(1000) DEFAULT IFNULL(p_sortExpression, '');
  DECLARE v_Size INT DEFAULT 20;
  DECLARE v_Skip INT DEFAULT (GREATEST(IFNULL(p_PageIndex, 1), 1) - 1) * 20;
  IF IFNULL(p_Date, '') <> '' THEN
    SET v_Day = COALESCE(STR_TO_DATE(p_Date, '%m/%d/%Y'), STR_TO_DATE(p_Date, '%Y-%m-%d'));
  END IF;
  SELECT * FROM QuoteView
  WHERE Status IN (2, 3)
    AND (IFNULL(p_UserID, '00000000-0000-0000-0000-000000000000') = '00000000-0000-0000-0000-000000000000' OR SalesmanID = p_UserID)
    AND (IFNULL(p_SearchText, '') = '' OR CONCAT_WS(' ', QuoteID, ContactName, ContactEmail, Company) LIKE CONCAT('%', p_SearchText, '%'))
    AND (v_Day IS NULL OR DATE(CreatedDate) = v_Day)
    AND (IFNULL(p_View, 0) = 0 OR IsLookedUp = (p_View = 1)) AND (IFNULL(p_IsEBAYLead, 0) = 0 OR IsEbayLead = 1)
    AND (IFNULL(p_InterestID, 0) = 0 OR InterestID = p_InterestID) AND (IFNULL(p_crmStatus, 0) = 0 OR CRMStatusID = p_crmStatus)
    AND (IFNULL(p_QuoteFrom, 0) = 0 OR QuoteFrom = p_QuoteFrom) AND (IFNULL(p_IsPizzaQuote, 0) = 0 OR QuoteFrom = 5)
  ORDER BY
    IF(v_Asc, CASE v_Sort WHEN 'QuoteID' THEN QuoteID WHEN 'ContactName' THEN ContactName END, NULL) ASC,
    IF(v_Asc, NULL, CASE v_Sort WHEN 'QuoteID' THEN QuoteID WHEN 'ContactName' THEN ContactName END) DESC,
    IF(v_Asc AND v_Sort = 'EstimateSalePrice', EstimateSalePrice, NULL) ASC,
    IF(NOT v_Asc AND v_Sort = 'EstimateSalePrice', EstimateSalePrice, NULL) DESC,
    IF(v_Asc, QuotationID, NULL) ASC, IF(v_Asc, NULL, QuotationID) DESC
  LIMIT v_Skip, v_Size;
END //

-- For each interest type, the number of the salesman's quotes (p_IsFromPizzaMaster 1: only pizza quotes).
CREATE PROCEDURE GetInterestStageCountsForSalesman(IN p_SalesmanUserID CHAR(36), IN p_IsFromPizzaMaster TINYINT(1))
BEGIN
  SELECT i.InterestID, i.InterestName,
    (SELECT COUNT(*) FROM QuoteView q WHERE q.InterestID = i.InterestID AND q.SalesmanID = p_SalesmanUserID
       AND (IFNULL(p_IsFromPizzaMaster, 0) = 0 OR q.QuoteFrom = 5)) AS QuoteCount
  FROM InterestType i ORDER BY i.InterestID;
END //

-- For each active salesman, the number of his quotes (p_IsPizzaQuote 1: only pizza quotes).
CREATE PROCEDURE GetUsers_SalesQuotes(IN p_IsPizzaQuote TINYINT(1))
BEGIN
  SELECT u.UserId AS UserID, CONCAT_WS(' ', u.FirstName, u.LastName) AS SalesmanName,
    (SELECT COUNT(*) FROM QuoteView q WHERE q.SalesmanID = u.UserId
       AND (IFNULL(p_IsPizzaQuote, 0) = 0 OR q.QuoteFrom = 5)) AS QuoteCount
  FROM Users u WHERE u.IsActiveSalesman = 1 AND u.DisableUser = 0 AND u.DisableUserForSales = 0
  ORDER BY u.FirstName, u.LastName;
END //

CREATE PROCEDURE UpdateQuoteStatusOnSend(IN p_QuotationID INT)
BEGIN
  UPDATE Quotation SET Status = 2, SentDate = NOW() WHERE QuotationID = p_QuotationID;
END //

CREATE PROCEDURE UpdateQuoteStatusOnNoQuote(IN p_QuotationID INT)
BEGIN
  UPDATE Quotation SET Status = 3 WHERE QuotationID = p_QuotationID;
END //

-- The customer has looked the quote up.
CREATE PROCEDURE UpdateQuoteLookUpFlag(IN p_QuotationID INT)
BEGIN
  UPDATE Quotation SET IsLookedUp = 1 WHERE QuotationID = p_QuotationID;
END //

CREATE PROCEDURE DeleteQuote(IN p_QuotationID INT)
BEGIN
  DELETE FROM QuoteItem WHERE QuotationID = p_QuotationID;
  DELETE FROM QuoteNote WHERE QuotationID = p_QuotationID;
  DELETE FROM Quotation WHERE QuotationID = p_QuotationID;
END //

CREATE PROCEDURE SaveDealerInformation(IN p_DealerId INT, IN p_QuoteId VARCHAR(200))
BEGIN
  UPDATE Quotation SET DealerID = p_DealerId WHERE QuoteID = p_QuoteId;
END //

-- Records the contact's interest in the category and subcategory of the item with stock number p_APMOBJECTID
-- (nothing when it is already recorded).
CREATE PROCEDURE AddCatSubcatFromQuote(IN p_ContactID INT, IN p_APMOBJECTID INT)
BEGIN
  INSERT IGNORE INTO ContactInterest (ContactID, CategoryID, SubCategoryID)
  SELECT p_ContactID, CategoryID, SubCategoryID FROM APMOBJECT WHERE APMOBJECTID = CAST(p_APMOBJECTID AS CHAR);
END //

-- Adds a note to an existing quotation (nothing for an unknown one).
CREATE PROCEDURE AddQuotationNote(IN p_QuotationID INT, IN p_note LONGTEXT, IN p_UserID CHAR(36))
BEGIN
  INSERT INTO QuoteNote (QuotationID, Notes, CreatedBy)
  SELECT QuotationID, p_note, p_UserID FROM Quotation WHERE QuotationID = p_QuotationID;
END //

-- A quotation's notes, oldest first; CreatedBy as text.
CREATE PROCEDURE GetNoteList(IN p_QuotationID INT)
BEGIN
  SELECT QuotationID, Notes, CAST(CreatedBy AS VARCHAR(36)) AS CreatedBy FROM QuoteNote
  WHERE QuotationID = p_QuotationID ORDER BY QuoteNoteID;
END //

-- Assigns a quote to a salesman (p_ReasonID: why, p_RequestAssignedBy: 1 chosen in the dropdown).
CREATE PROCEDURE ReassignWebsiteRequest(IN p_UserID CHAR(36), IN p_QuotationID INT, IN p_ReasonID INT,
  IN p_RequestAssignedBy INT)
BEGIN
  UPDATE Quotation SET AssignedTo = p_UserID, AssignReasonID = p_ReasonID, RequestAssignedBy = p_RequestAssignedBy
  WHERE QuotationID = p_QuotationID;
END //

CREATE PROCEDURE ReassignQuote(IN p_QuoteID VARCHAR(100), IN p_UserID CHAR(36))
BEGIN
  UPDATE Quotation SET AssignedTo = p_UserID WHERE QuoteID = p_QuoteID;
END //

-- The active salesmen.
CREATE PROCEDURE GetSalesman()
BEGIN
  SELECT UserId AS UserID, CONCAT_WS(' ', FirstName, LastName) AS SalesmanName, Email
  FROM Users WHERE IsActiveSalesman = 1 AND DisableUser = 0 AND DisableUserForSales = 0
  ORDER BY FirstName, LastName;
END //

-- The salesman of a quote.
CREATE PROCEDURE GetSalesmanByQuoteID(IN p_QuoteID VARCHAR(100))
BEGIN
  SELECT u.UserId AS UserID, CONCAT_WS(' ', u.FirstName, u.LastName) AS SalesmanName, u.Email
  FROM QuoteView q JOIN Users u ON u.UserId = q.SalesmanID WHERE q.QuoteID = p_QuoteID;
END //

-- The salesman of the contact's latest quote that has one.
CREATE PROCEDURE GetSalesManDetailsForContact(IN p_ContactID INT)
BEGIN
  SELECT u.Image, CONCAT_WS(' ', u.FirstName, u.LastName) AS SalesmanName
  FROM QuoteView q JOIN Users u ON u.UserId = q.SalesmanID WHERE q.ContactID = p_ContactID
  ORDER BY q.QuotationID DESC LIMIT 1;
END //

CREATE PROCEDURE GetContactDetailsByQuoteID(IN p_QuoteID VARCHAR(100))
BEGIN
  SELECT c.ContactID, c.FirstName, c.LastName, c.Email, a.Name AS Company
  FROM Quotation q JOIN Contact c ON c.ContactID = q.ContactID LEFT JOIN Account a ON a.AccountID = c.AccountID
  WHERE q.QuoteID = p_QuoteID;
END //

CREATE PROCEDURE GetContactInformation(IN p_ContactID INT)
BEGIN
  SELECT c.ContactID, c.FirstName, c.LastName, c.Email, a.Name AS Company
  FROM Contact c LEFT JOIN Account a ON a.AccountID = c.AccountID WHERE c.ContactID = p_ContactID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Sell-your-equipment leads, their attachments, responses and default response messages
-- ---------------------------------------------------------------------------------------
-- Status: 1 new, 2 responded, 3 closed.
CREATE TABLE SellYourEquipment (
  SellYourEquipmentID INT AUTO_INCREMENT PRIMARY KEY,
  ContactID INT NOT NULL,
  Description VARCHAR(2000) NULL,
  AskingPrice DECIMAL(18,2) NULL,
  WebSiteID INT NOT NULL DEFAULT 1,
  SellTimeFrame VARCHAR(200) NULL,
  LanguageID INT NOT NULL DEFAULT 1,
  Status INT NOT NULL DEFAULT 1,
  CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (ContactID)
);

CREATE TABLE SellYourEquipmentAttachment (
  SellYourEquipmentAttachmentID INT AUTO_INCREMENT PRIMARY KEY,
  SellYourEquipmentID INT NOT NULL,
  FileName VARCHAR(200) NOT NULL,
  AttachmentName VARCHAR(200) NOT NULL,
  KEY (SellYourEquipmentID)
);

-- The letters sent in answer to a lead
CREATE TABLE SellYourEquipmentResponse (
  SellYourEquipmentResponseID INT AUTO_INCREMENT PRIMARY KEY,
  SellYourEquipmentID INT NOT NULL,
  ResponseText LONGTEXT NULL,
  SentLetterHTML LONGTEXT NOT NULL,
  SentDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (SellYourEquipmentID)
);

-- A user's default response messages
CREATE TABLE SellYourEquipmentMessage (
  SellYourEquipmentMessageID INT AUTO_INCREMENT PRIMARY KEY,
  UserID CHAR(36) NOT NULL,
  Name VARCHAR(2000) NOT NULL,
  Subject VARCHAR(2000) NULL,
  Message LONGTEXT NULL,
  CCEmail VARCHAR(100) NULL,
  BCCEmail VARCHAR(100) NULL,
  KEY (UserID)
);

DELIMITER //

CREATE PROCEDURE AddSellYourEquipment(IN p_ContactID INT, IN p_Description VARCHAR(2000), IN p_AskingPrice DECIMAL(18,2),
  IN p_WebSiteID INT, IN p_SellTimeFrame VARCHAR(200), IN p_LanguageID INT, OUT p_ID_Return INT)
BEGIN
  INSERT INTO SellYourEquipment (ContactID, Description, AskingPrice, WebSiteID, SellTimeFrame, LanguageID)
  VALUES (p_ContactID, p_Description, p_AskingPrice, IFNULL(p_WebSiteID, 1), p_SellTimeFrame, IFNULL(p_LanguageID, 1));
  SET p_ID_Return = LAST_INSERT_ID();
END //

CREATE PROCEDURE AddSellYourEquipmentAttachment(IN p_SellYourEquipmentID INT, IN p_FileName VARCHAR(200),
  IN p_AttachmentName VARCHAR(200), OUT p_ID_Return INT)
BEGIN
  INSERT INTO SellYourEquipmentAttachment (SellYourEquipmentID, FileName, AttachmentName)
  VALUES (p_SellYourEquipmentID, p_FileName, p_AttachmentName);
  SET p_ID_Return = LAST_INSERT_ID();
END //

-- The leads with status p_Status (0: all), newest first: all of them for an empty p_UserID, else the leads
-- of the contacts whose salesman (the one of their latest quote) is p_UserID. The code sends no sort.
CREATE PROCEDURE GetSentSellYourEquipmentListNew1(IN p_UserID CHAR(36), IN p_SortBy VARCHAR(500),
  IN p_SortExpression VARCHAR(500), IN p_Status VARCHAR(20))
BEGIN
  SELECT s.SellYourEquipmentID, s.ContactID, s.Description, s.AskingPrice, s.SellTimeFrame
  FROM SellYourEquipment s
  WHERE (CAST(IFNULL(NULLIF(p_Status, ''), '0') AS INT) = 0 OR s.Status = CAST(p_Status AS INT))
    AND (IFNULL(p_UserID, '00000000-0000-0000-0000-000000000000') = '00000000-0000-0000-0000-000000000000'
      OR (SELECT q.SalesmanID FROM QuoteView q WHERE q.ContactID = s.ContactID AND q.SalesmanID IS NOT NULL
          ORDER BY q.QuotationID DESC LIMIT 1) = p_UserID)
  ORDER BY s.SellYourEquipmentID DESC;
END //

CREATE PROCEDURE GetSellYourEquipmentDetails(IN p_SellYourEquipmentID INT)
BEGIN
  SELECT SellYourEquipmentID, ContactID, Description, AskingPrice, SellTimeFrame
  FROM SellYourEquipment WHERE SellYourEquipmentID = p_SellYourEquipmentID;
END //

CREATE PROCEDURE GetAllSellYourEquipmentAttachement(IN p_SellYourEquipmentID INT)
BEGIN
  SELECT AttachmentName, FileName FROM SellYourEquipmentAttachment
  WHERE SellYourEquipmentID = p_SellYourEquipmentID ORDER BY SellYourEquipmentAttachmentID;
END //

-- The letters sent for a lead, newest first.
CREATE PROCEDURE GetSentLetterEntries(IN p_SellYourEquipmentID INT)
BEGIN
  SELECT ResponseText, SentLetterHTML, SentDate FROM SellYourEquipmentResponse
  WHERE SellYourEquipmentID = p_SellYourEquipmentID ORDER BY SellYourEquipmentResponseID DESC;
END //

-- Sets a lead's status; a sent letter (p_SentLetterHTML not empty) is recorded with the response.
CREATE PROCEDURE UpdateStatusForSellYourEquipment(IN p_SellYourEquipmentID INT, IN p_Status INT,
  IN p_SentLetterHTML LONGTEXT, IN p_ResponseText LONGTEXT)
BEGIN
  IF IFNULL(p_SentLetterHTML, '') <> '' THEN
    INSERT INTO SellYourEquipmentResponse (SellYourEquipmentID, ResponseText, SentLetterHTML)
    VALUES (p_SellYourEquipmentID, p_ResponseText, p_SentLetterHTML);
  END IF;
  UPDATE SellYourEquipment SET Status = p_Status WHERE SellYourEquipmentID = p_SellYourEquipmentID;
END //

-- Adds a default response message (p_SellYourEquipmentMessageID 0) or updates one; the ID comes back.
CREATE PROCEDURE AddUpdateSellYourEquipmentLeadMessage(IN p_SellYourEquipmentMessageID INT, IN p_Name VARCHAR(2000),
  IN p_Subject VARCHAR(2000), IN p_Message LONGTEXT, IN p_UserID CHAR(36), IN p_CCEmail VARCHAR(100),
  IN p_BCCEmail VARCHAR(100), OUT p_SellYourEquipmentMessageIDReturn INT)
BEGIN
  IF IFNULL(p_SellYourEquipmentMessageID, 0) = 0 THEN
    INSERT INTO SellYourEquipmentMessage (UserID, Name) VALUES (p_UserID, p_Name);
    SET p_SellYourEquipmentMessageID = LAST_INSERT_ID();
  END IF;
  UPDATE SellYourEquipmentMessage SET Name = p_Name, Subject = p_Subject, Message = p_Message, UserID = p_UserID,
    CCEmail = p_CCEmail, BCCEmail = p_BCCEmail
  WHERE SellYourEquipmentMessageID = p_SellYourEquipmentMessageID;
  SET p_SellYourEquipmentMessageIDReturn = p_SellYourEquipmentMessageID;
END //

CREATE PROCEDURE GetUserResponseMessageDefaultListSellYourEquipment(IN p_UserID VARCHAR(100))
BEGIN
  SELECT SellYourEquipmentMessageID, UserID, Name, Subject, Message, CCEmail, BCCEmail
  FROM SellYourEquipmentMessage WHERE UserID = p_UserID ORDER BY Name, SellYourEquipmentMessageID;
END //

CREATE PROCEDURE GetSellEquipmentResponseMessageDetails(IN p_SellYourEquipmentMessageID INT)
BEGIN
  SELECT SellYourEquipmentMessageID, UserID, Name, Subject, Message, CCEmail, BCCEmail
  FROM SellYourEquipmentMessage WHERE SellYourEquipmentMessageID = p_SellYourEquipmentMessageID;
END //

CREATE PROCEDURE DeleteDefaultMessageEntry(IN p_SellYourEquipmentMessageID INT)
BEGIN
  DELETE FROM SellYourEquipmentMessage WHERE SellYourEquipmentMessageID = p_SellYourEquipmentMessageID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Email-us requests (stored by the website's contact form) and their attachments
-- ---------------------------------------------------------------------------------------
-- Status: 1 new, 2 responded, 3 closed. AssignedTo: the salesman who answers it.
CREATE TABLE EmailBelvanor (
  EmailBelvanorID INT AUTO_INCREMENT PRIMARY KEY,
  ContactID INT NOT NULL,
  Comments LONGTEXT NULL,
  LanguageID INT NOT NULL DEFAULT 1,
  Status INT NOT NULL DEFAULT 1,
  AssignedTo CHAR(36) NULL,
  IsQuoted TINYINT(1) NOT NULL DEFAULT 0,
  CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (ContactID)
);

CREATE TABLE EmailBelvanorAttachment (
  EmailBelvanorAttachmentID INT AUTO_INCREMENT PRIMARY KEY,
  EmailBelvanorID INT NOT NULL,
  FileName VARCHAR(500) NOT NULL,
  KEY (EmailBelvanorID)
);

DELIMITER //

-- The requests in a language with status p_Status (0: all), newest first, with their contacts.
CREATE PROCEDURE GetEmailBelvanorListForAdmin(IN p_LanguageID INT, IN p_Status INT)
BEGIN
  SELECT e.EmailBelvanorID AS EmailUsID, e.ContactID, c.FirstName, c.LastName, c.Email, e.Comments, e.Status,
    e.AssignedTo AS UserID
  FROM EmailBelvanor e LEFT JOIN Contact c ON c.ContactID = e.ContactID
  WHERE e.LanguageID = p_LanguageID AND (IFNULL(p_Status, 0) = 0 OR e.Status = p_Status)
  ORDER BY e.EmailBelvanorID DESC;
END //

-- As GetEmailBelvanorListForAdmin, only the requests assigned to p_UserID.
CREATE PROCEDURE GetEmailBelvanorList(IN p_UserID CHAR(36), IN p_LanguageID INT, IN p_Status INT)
BEGIN
  SELECT e.EmailBelvanorID AS EmailUsID, e.ContactID, c.FirstName, c.LastName, c.Email, e.Comments, e.Status,
    e.AssignedTo AS UserID
  FROM EmailBelvanor e LEFT JOIN Contact c ON c.ContactID = e.ContactID
  WHERE e.AssignedTo = p_UserID AND e.LanguageID = p_LanguageID AND (IFNULL(p_Status, 0) = 0 OR e.Status = p_Status)
  ORDER BY e.EmailBelvanorID DESC;
END //

CREATE PROCEDURE UpdateStatusForEmailBelvanor(IN p_EmailBelvanorID INT, IN p_Status INT)
BEGIN
  UPDATE EmailBelvanor SET Status = p_Status WHERE EmailBelvanorID = p_EmailBelvanorID;
END //

CREATE PROCEDURE UpdateAssignToForEmailBelvanor(IN p_EmailBelvanorID INT, IN p_UserID CHAR(36))
BEGIN
  UPDATE EmailBelvanor SET AssignedTo = p_UserID WHERE EmailBelvanorID = p_EmailBelvanorID;
END //

CREATE PROCEDURE GetEmailBelvanorDetails(IN p_EmailBelvanorID INT)
BEGIN
  SELECT EmailBelvanorID AS EmailUsID, Comments AS EmailBelvanorComments
  FROM EmailBelvanor WHERE EmailBelvanorID = p_EmailBelvanorID;
END //

CREATE PROCEDURE GetEmailBelvanorAttachmentList(IN p_EmailBelvanorID INT)
BEGIN
  SELECT FileName FROM EmailBelvanorAttachment WHERE EmailBelvanorID = p_EmailBelvanorID
  ORDER BY EmailBelvanorAttachmentID;
END //

-- A quote has been made from the request.
CREATE PROCEDURE UpdateIsQuotedForEmailBelvanor(IN p_EmailUsID INT)
BEGIN
  UPDATE EmailBelvanor SET IsQuoted = 1 WHERE EmailBelvanorID = p_EmailUsID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------
-- Admin menu: sub menus and the counts of new work
-- ---------------------------------------------------------------------------------------
DELIMITER //

-- The sub menus: all of them for an admin, else those under the user's parent menus.
CREATE PROCEDURE GetMenuDetails(IN p_UserID CHAR(36), IN p_IsAdminUserLoggedIn TINYINT(1))
BEGIN
  SELECT m.MenuID, m.ParentMenuID, m.MenuName, m.MenuURL
  FROM Menu m JOIN Menu p ON p.MenuID = m.ParentMenuID
  WHERE p_IsAdminUserLoggedIn = 1
    OR EXISTS (SELECT 1 FROM UserMenuDetails u WHERE u.UserID = p_UserID AND u.MenuID = m.ParentMenuID)
  ORDER BY p.SortOrder, m.SortOrder;
END //

-- The counts shown beside the menus: new email-us requests not yet quoted, new sell-your-equipment leads
-- and open quotes. A salesman (not admin) is shown only the requests and quotes nobody is assigned to yet.
CREATE PROCEDURE GetMenuCount(IN p_IsAdminUserLoggedIn TINYINT(1))
BEGIN
  SELECT 'Email Us Requests' AS MenuName, COUNT(*) AS Count FROM EmailBelvanor
  WHERE Status = 1 AND IsQuoted = 0 AND (p_IsAdminUserLoggedIn = 1 OR AssignedTo IS NULL)
  UNION ALL
  SELECT 'Sell Your Equipment', COUNT(*) FROM SellYourEquipment WHERE Status = 1
  UNION ALL
  SELECT 'Quotes', COUNT(*) FROM Quotation WHERE Status = 1 AND (p_IsAdminUserLoggedIn = 1 OR AssignedTo IS NULL);
END //

DELIMITER ;

-- (end of sales)
