-- Schema of the company database (SQL Server) for the program's data layer: the tables the EF6
-- contexts, the facades and the given SQL read and write, in their plainest form. One script for
-- the whole program: each part appends its tables below under a comment line naming it.
-- Run once on an empty company database:  sqlcmd -S <server> -d <database> -i common/Schema.sql

-- 001 contractors data (H001): facade tables, contractor check logs, tags, XML procedures
CREATE SCHEMA SSCommon;
GO
CREATE SCHEMA Common;
GO

CREATE TABLE SSCommon.STElements (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    KindGuid UNIQUEIDENTIFIER NOT NULL,
    Title NVARCHAR(255) NULL,
    Shortcut NVARCHAR(50) NULL,
    Active BIT NOT NULL DEFAULT 1);
CREATE TABLE SSCommon.STElementAttributes (
    ElementGuid UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(100) NOT NULL,
    Value NVARCHAR(MAX) NULL,
    PRIMARY KEY (ElementGuid, Name));
CREATE TABLE SSCommon.STPersons (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    Firstname NVARCHAR(100) NULL,
    Surname NVARCHAR(100) NULL);
CREATE TABLE SSCommon.STContacts (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    HasTeleIT BIT NOT NULL DEFAULT 0,
    Email1 NVARCHAR(255) NULL,
    Facebook NVARCHAR(255) NULL,
    Fax NVARCHAR(50) NULL,
    Telex NVARCHAR(50) NULL,
    Telephone1 NVARCHAR(50) NULL,
    Telephone2 NVARCHAR(50) NULL,
    WWW NVARCHAR(255) NULL);
CREATE TABLE SSCommon.STPostOfficeAddresses (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    ContactGuid UNIQUEIDENTIFIER NOT NULL,
    IsMain BIT NOT NULL DEFAULT 0,
    AddressName NVARCHAR(100) NULL,
    Country NVARCHAR(100) NULL,
    Province NVARCHAR(100) NULL,
    Place NVARCHAR(100) NULL,
    Street NVARCHAR(255) NULL,
    HouseNo NVARCHAR(20) NULL,
    ApartmentNo NVARCHAR(20) NULL,
    PostCode NVARCHAR(20) NULL,
    PostOffice NVARCHAR(100) NULL);
CREATE TABLE SSCommon.STBankingInfos (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    Name NVARCHAR(255) NULL,
    MainAccountGuid UNIQUEIDENTIFIER NULL);
CREATE TABLE SSCommon.STAccounts (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    BankingInfosGuid UNIQUEIDENTIFIER NOT NULL,
    AccountName NVARCHAR(255) NULL,
    BankName NVARCHAR(255) NULL,
    AccountNo NVARCHAR(50) NULL,
    SWIFT_BIC NVARCHAR(20) NULL,
    Active BIT NOT NULL DEFAULT 1,
    Description NVARCHAR(255) NULL,
    VatAccount BIT NOT NULL DEFAULT 0,
    Electronic BIT NOT NULL DEFAULT 1,
    WhiteList BIT NOT NULL DEFAULT 0,
    WhiteListDate DATETIME NULL);
CREATE TABLE SSCommon.STBanks (
    SortCode NCHAR(8) PRIMARY KEY,
    Name NVARCHAR(255) NOT NULL,
    SWIFT_BIC NVARCHAR(20) NULL);
CREATE TABLE SSCommon.STContractors (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    Shortcut NVARCHAR(40) NULL,
    Name NVARCHAR(255) NULL,
    NIP NVARCHAR(30) NULL,
    NIP_UE NVARCHAR(30) NULL,
    PESEL NVARCHAR(20) NULL,
    REGON NVARCHAR(20) NULL,
    VATPayerActive BIT NOT NULL DEFAULT 0,
    PersonKind INT NOT NULL DEFAULT 0,
    VIES BIT NOT NULL DEFAULT 0,
    LinkedUnit BIT NOT NULL DEFAULT 0,
    Active BIT NOT NULL DEFAULT 1,
    Note NVARCHAR(MAX) NULL,
    Limit BIT NOT NULL DEFAULT 0,
    LimitAmount DECIMAL(19, 4) NOT NULL DEFAULT 0,
    LimitCurrency NVARCHAR(3) NULL,
    Negotiation BIT NOT NULL DEFAULT 0,
    MainPersonGuid UNIQUEIDENTIFIER NULL,
    ContactGuid UNIQUEIDENTIFIER NULL,
    BankingInfoGuid UNIQUEIDENTIFIER NULL,
    ElementGuid UNIQUEIDENTIFIER NULL,
    KatalogKhId INT NULL,
    RodzajKhId INT NULL,
    ZnacznikKhId INT NULL);
CREATE INDEX IX_STContractors_NIP ON SSCommon.STContractors (NIP);

-- Contractor check logs (EF6: CommonSubjectsDbContext, columns by convention)
CREATE TABLE Common.BankAccountsWLChecks (
    Id INT IDENTITY PRIMARY KEY,
    ContractorNip NVARCHAR(30) NULL,
    ContractorRegon NVARCHAR(20) NULL,
    AccountNo NVARCHAR(50) NULL,
    Result NVARCHAR(MAX) NULL,
    RequestId NVARCHAR(100) NULL,
    CheckTime DATETIME NOT NULL);
CREATE TABLE Common.TaxPayersWLChecks (
    Id INT IDENTITY PRIMARY KEY,
    ContractorNip NVARCHAR(30) NULL,
    ContractorRegon NVARCHAR(20) NULL,
    StatusVat NVARCHAR(100) NULL,
    RequestId NVARCHAR(100) NULL,
    CheckTime DATETIME NOT NULL);

-- Tags: the dictionary (element kind) that holds each owner's tags; contractor markers
CREATE TABLE Common.TagOwners (
    Owner NVARCHAR(50) PRIMARY KEY,
    KindGuid UNIQUEIDENTIFIER NOT NULL);
INSERT INTO Common.TagOwners (Owner, KindGuid) VALUES ('Contractor', '0B7E4C2D-8A5F-4E61-B3D9-5F1C6A2E9D47');
GO

-- XML export of one contractor (ContractorsRepository.GetContractorXml)
CREATE PROCEDURE Common.ReadContractorAsXML @contractorId INT, @moduleCode NVARCHAR(20)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT CAST((
        SELECT @moduleCode AS [@Module], c.Id, c.Guid, c.Shortcut, c.Name, c.NIP, c.NIP_UE, c.PESEL, c.REGON,
            c.VATPayerActive, c.PersonKind, c.VIES, c.LinkedUnit, c.Active, c.Note, c.Limit, c.LimitAmount,
            c.LimitCurrency, c.Negotiation,
            (SELECT a.AccountName, a.AccountNo, a.BankName, a.SWIFT_BIC, a.Active, a.VatAccount, a.Electronic
             FROM SSCommon.STAccounts a WHERE a.BankingInfosGuid = c.BankingInfoGuid
             FOR XML PATH('BankAccount'), TYPE) AS BankAccounts,
            (SELECT p.AddressName, p.Country, p.Province, p.Place, p.Street, p.HouseNo, p.ApartmentNo, p.PostCode, p.PostOffice
             FROM SSCommon.STPostOfficeAddresses p WHERE p.ContactGuid = c.ContactGuid
             FOR XML PATH('Address'), TYPE) AS Addresses
        FROM SSCommon.STContractors c WHERE c.Id = @contractorId
        FOR XML PATH('Contractor'), ROOT('Contractors')) AS NVARCHAR(MAX));
END
GO

-- XML import (ContractorsRepository.SaveContractorXml): reads back every field the export writes.
-- Updates the contractors of the XML that have an existing Id, inserts the others (under the XML's
-- Guid when no contractor has it yet); their bank accounts (matched by number) and addresses
-- (matched by name; "adres domyślny" is the main one) are updated or added. Returns the stored ids
-- as XML.
CREATE PROCEDURE Common.UpdateContractorFromXML @xml NVARCHAR(MAX), @moduleCode NVARCHAR(20)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @x XML = CAST(@xml AS XML);
    DECLARE @rows TABLE (Id INT NULL, Guid UNIQUEIDENTIFIER NULL, Shortcut NVARCHAR(40), Name NVARCHAR(255), NIP NVARCHAR(30),
        NIP_UE NVARCHAR(30), PESEL NVARCHAR(20), REGON NVARCHAR(20), VATPayerActive BIT, PersonKind INT, VIES BIT, LinkedUnit BIT,
        Active BIT, Note NVARCHAR(MAX), Limit BIT, LimitAmount DECIMAL(19, 4), LimitCurrency NVARCHAR(3), Negotiation BIT, Node XML);
    DECLARE @ids TABLE (Id INT);
    INSERT INTO @rows
    SELECT n.value('(Id)[1]', 'INT'), n.value('(Guid)[1]', 'UNIQUEIDENTIFIER'), n.value('(Shortcut)[1]', 'NVARCHAR(40)'),
        n.value('(Name)[1]', 'NVARCHAR(255)'), n.value('(NIP)[1]', 'NVARCHAR(30)'), n.value('(NIP_UE)[1]', 'NVARCHAR(30)'),
        n.value('(PESEL)[1]', 'NVARCHAR(20)'), n.value('(REGON)[1]', 'NVARCHAR(20)'), ISNULL(n.value('(VATPayerActive)[1]', 'BIT'), 0),
        ISNULL(n.value('(PersonKind)[1]', 'INT'), 0), ISNULL(n.value('(VIES)[1]', 'BIT'), 0), ISNULL(n.value('(LinkedUnit)[1]', 'BIT'), 0),
        ISNULL(n.value('(Active)[1]', 'BIT'), 1), n.value('(Note)[1]', 'NVARCHAR(MAX)'), ISNULL(n.value('(Limit)[1]', 'BIT'), 0),
        ISNULL(n.value('(LimitAmount)[1]', 'DECIMAL(19, 4)'), 0), n.value('(LimitCurrency)[1]', 'NVARCHAR(3)'),
        ISNULL(n.value('(Negotiation)[1]', 'BIT'), 0), n.query('.')
    FROM @x.nodes('/Contractors/Contractor') t(n);
    UPDATE r SET Id = NULL,
        Guid = CASE WHEN r.Guid IS NULL OR EXISTS (SELECT 1 FROM SSCommon.STContractors c WHERE c.Guid = r.Guid) THEN NEWID() ELSE r.Guid END
    FROM @rows r WHERE NOT EXISTS (SELECT 1 FROM SSCommon.STContractors c WHERE c.Id = r.Id);
    UPDATE c SET Shortcut = r.Shortcut, Name = r.Name, NIP = r.NIP, NIP_UE = r.NIP_UE, PESEL = r.PESEL, REGON = r.REGON,
        VATPayerActive = r.VATPayerActive, PersonKind = r.PersonKind, VIES = r.VIES, LinkedUnit = r.LinkedUnit, Active = r.Active,
        Note = r.Note, Limit = r.Limit, LimitAmount = r.LimitAmount, LimitCurrency = r.LimitCurrency, Negotiation = r.Negotiation,
        ContactGuid = ISNULL(c.ContactGuid, NEWID()), BankingInfoGuid = ISNULL(c.BankingInfoGuid, NEWID())
    OUTPUT inserted.Id INTO @ids
    FROM SSCommon.STContractors c JOIN @rows r ON r.Id = c.Id;
    INSERT INTO SSCommon.STContractors (Guid, Shortcut, Name, NIP, NIP_UE, PESEL, REGON, VATPayerActive, PersonKind, VIES, LinkedUnit,
        Active, Note, Limit, LimitAmount, LimitCurrency, Negotiation, ContactGuid, BankingInfoGuid)
    OUTPUT inserted.Id INTO @ids
    SELECT r.Guid, r.Shortcut, r.Name, r.NIP, r.NIP_UE, r.PESEL, r.REGON, r.VATPayerActive, r.PersonKind, r.VIES, r.LinkedUnit,
        r.Active, r.Note, r.Limit, r.LimitAmount, r.LimitCurrency, r.Negotiation, NEWID(), NEWID()
    FROM @rows r WHERE r.Id IS NULL;
    UPDATE r SET Id = c.Id FROM @rows r JOIN SSCommon.STContractors c ON c.Guid = r.Guid WHERE r.Id IS NULL;
    INSERT INTO SSCommon.STContacts (Guid)
    SELECT c.ContactGuid FROM SSCommon.STContractors c JOIN @rows r ON r.Id = c.Id
    WHERE NOT EXISTS (SELECT 1 FROM SSCommon.STContacts k WHERE k.Guid = c.ContactGuid);
    INSERT INTO SSCommon.STBankingInfos (Guid)
    SELECT c.BankingInfoGuid FROM SSCommon.STContractors c JOIN @rows r ON r.Id = c.Id
    WHERE NOT EXISTS (SELECT 1 FROM SSCommon.STBankingInfos b WHERE b.Guid = c.BankingInfoGuid);

    DECLARE @addresses TABLE (ContactGuid UNIQUEIDENTIFIER, AddressName NVARCHAR(100), Country NVARCHAR(100), Province NVARCHAR(100),
        Place NVARCHAR(100), Street NVARCHAR(255), HouseNo NVARCHAR(20), ApartmentNo NVARCHAR(20), PostCode NVARCHAR(20), PostOffice NVARCHAR(100));
    INSERT INTO @addresses
    SELECT c.ContactGuid, a.value('(AddressName)[1]', 'NVARCHAR(100)'), a.value('(Country)[1]', 'NVARCHAR(100)'),
        a.value('(Province)[1]', 'NVARCHAR(100)'), a.value('(Place)[1]', 'NVARCHAR(100)'), a.value('(Street)[1]', 'NVARCHAR(255)'),
        a.value('(HouseNo)[1]', 'NVARCHAR(20)'), a.value('(ApartmentNo)[1]', 'NVARCHAR(20)'), a.value('(PostCode)[1]', 'NVARCHAR(20)'),
        a.value('(PostOffice)[1]', 'NVARCHAR(100)')
    FROM @rows r JOIN SSCommon.STContractors c ON c.Id = r.Id CROSS APPLY r.Node.nodes('/Contractor/Addresses/Address') t(a);
    UPDATE p SET Country = a.Country, Province = a.Province, Place = a.Place, Street = a.Street, HouseNo = a.HouseNo,
        ApartmentNo = a.ApartmentNo, PostCode = a.PostCode, PostOffice = a.PostOffice
    FROM SSCommon.STPostOfficeAddresses p JOIN @addresses a ON a.ContactGuid = p.ContactGuid AND a.AddressName = p.AddressName;
    INSERT INTO SSCommon.STPostOfficeAddresses (Guid, ContactGuid, IsMain, AddressName, Country, Province, Place, Street, HouseNo,
        ApartmentNo, PostCode, PostOffice)
    SELECT NEWID(), a.ContactGuid, CASE WHEN a.AddressName = N'adres domy' + NCHAR(347) + N'lny' THEN 1 ELSE 0 END, a.AddressName,
        a.Country, a.Province, a.Place, a.Street, a.HouseNo, a.ApartmentNo, a.PostCode, a.PostOffice
    FROM @addresses a
    WHERE NOT EXISTS (SELECT 1 FROM SSCommon.STPostOfficeAddresses p WHERE p.ContactGuid = a.ContactGuid AND p.AddressName = a.AddressName);

    DECLARE @accounts TABLE (BankingInfoGuid UNIQUEIDENTIFIER, AccountName NVARCHAR(255), AccountNo NVARCHAR(50), BankName NVARCHAR(255),
        SWIFT_BIC NVARCHAR(20), Active BIT, VatAccount BIT, Electronic BIT);
    INSERT INTO @accounts
    SELECT c.BankingInfoGuid, b.value('(AccountName)[1]', 'NVARCHAR(255)'), b.value('(AccountNo)[1]', 'NVARCHAR(50)'),
        b.value('(BankName)[1]', 'NVARCHAR(255)'), b.value('(SWIFT_BIC)[1]', 'NVARCHAR(20)'), ISNULL(b.value('(Active)[1]', 'BIT'), 1),
        ISNULL(b.value('(VatAccount)[1]', 'BIT'), 0), ISNULL(b.value('(Electronic)[1]', 'BIT'), 1)
    FROM @rows r JOIN SSCommon.STContractors c ON c.Id = r.Id CROSS APPLY r.Node.nodes('/Contractor/BankAccounts/BankAccount') t(b);
    UPDATE a SET AccountName = s.AccountName, BankName = s.BankName, SWIFT_BIC = s.SWIFT_BIC, Active = s.Active,
        VatAccount = s.VatAccount, Electronic = s.Electronic
    FROM SSCommon.STAccounts a JOIN @accounts s ON s.BankingInfoGuid = a.BankingInfosGuid AND s.AccountNo = a.AccountNo;
    INSERT INTO SSCommon.STAccounts (Guid, BankingInfosGuid, AccountName, AccountNo, BankName, SWIFT_BIC, Active, VatAccount, Electronic)
    SELECT NEWID(), s.BankingInfoGuid, s.AccountName, s.AccountNo, s.BankName, s.SWIFT_BIC, s.Active, s.VatAccount, s.Electronic
    FROM @accounts s
    WHERE NOT EXISTS (SELECT 1 FROM SSCommon.STAccounts a WHERE a.BankingInfosGuid = s.BankingInfoGuid AND a.AccountNo = s.AccountNo);
    -- A banking info with no main account takes its first one.
    UPDATE b SET MainAccountGuid = (SELECT TOP 1 a.Guid FROM SSCommon.STAccounts a WHERE a.BankingInfosGuid = b.Guid ORDER BY a.Id)
    FROM SSCommon.STBankingInfos b JOIN SSCommon.STContractors c ON c.BankingInfoGuid = b.Guid JOIN @rows r ON r.Id = c.Id
    WHERE b.MainAccountGuid IS NULL;
    SELECT CAST((SELECT @moduleCode AS [@Module], Id FROM @ids FOR XML PATH('Contractor'), ROOT('Contractors')) AS NVARCHAR(MAX));
END
GO

-- 005 pricing (H005)
CREATE TABLE dbo.ProductTags (
    Id int NOT NULL PRIMARY KEY,
    Text nvarchar(50) NOT NULL
);

-- 004 bridge (H004): users, operations and permissions of the common libraries
CREATE TABLE SSCommon.USUsers (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    Login NVARCHAR(100) NOT NULL UNIQUE,
    PasswordHash NVARCHAR(200) NULL,
    Authentication INT NOT NULL DEFAULT 0);
CREATE TABLE SSCommon.USOperations (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    Name NVARCHAR(255) NOT NULL);
CREATE TABLE SSCommon.USPermissions (
    UserId INT NOT NULL,
    OperationGuid UNIQUEIDENTIFIER NOT NULL,
    PRIMARY KEY (UserId, OperationGuid));

-- 003 status bar (H003): departments and warehouses, with the users who may work in them
CREATE TABLE dbo.Departments (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(50) NOT NULL,
    Code NVARCHAR(50) NULL,
    IsActive BIT NOT NULL DEFAULT 1);
CREATE TABLE dbo.UserDepartments (
    UserId INT NOT NULL,
    DepartmentId INT NOT NULL REFERENCES dbo.Departments(Id),
    PRIMARY KEY (UserId, DepartmentId));
CREATE TABLE dbo.Inventories (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(50) NOT NULL,
    IsActive BIT NOT NULL DEFAULT 1);
CREATE TABLE dbo.UserInventories (
    UserId INT NOT NULL,
    InventoryId INT NOT NULL REFERENCES dbo.Inventories(Id),
    PRIMARY KEY (UserId, InventoryId));
-- 003 document calculation (H003): VAT rates, selling price types, work parameters, products
CREATE TABLE dbo.VatRates (
    Id INT PRIMARY KEY,
    Name NVARCHAR(20) NULL,
    Value FLOAT NOT NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    OrderNumber INT NOT NULL DEFAULT 0,
    IsNP BIT NOT NULL DEFAULT 0,
    IsDefault BIT NOT NULL DEFAULT 0,
    ValidFrom DATE NOT NULL DEFAULT '19000101');
CREATE TABLE dbo.SellingPriceTypes (
    Id INT PRIMARY KEY,
    Name NVARCHAR(50) NULL,
    IsGross BIT NOT NULL DEFAULT 0,
    IsActive BIT NOT NULL DEFAULT 1);
CREATE TABLE dbo.WorkParameters (
    Id INT PRIMARY KEY,
    NumericValue FLOAT NULL);
CREATE TABLE dbo.Products (
    Id INT IDENTITY PRIMARY KEY,
    Type INT NOT NULL DEFAULT 0,
    Name NVARCHAR(255) NULL,
    Shortcut NVARCHAR(50) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    KindId INT NULL,
    Mpp BIT NOT NULL DEFAULT 0,
    JPK_V7 NVARCHAR(50) NULL,
    VatRateId INT NULL REFERENCES dbo.VatRates(Id),
    ReverseCharge SMALLINT NOT NULL DEFAULT 0,
    Rounding SMALLINT NULL,
    BasePrice DECIMAL(19, 4) NOT NULL DEFAULT 0,
    BasePriceCurrency NVARCHAR(3) NULL,
    UnitOfMeasure NVARCHAR(10) NULL,
    DefaultUnitOfMeasure INT NOT NULL DEFAULT 0,
    IsPriceNegotiable SMALLINT NOT NULL DEFAULT 0,
    IsPriceCalculatedFromElements BIT NOT NULL DEFAULT 0,
    SaleMethod SMALLINT NOT NULL DEFAULT 0,
    LastPurchasePrice DECIMAL(19, 4) NOT NULL DEFAULT 0,
    PurchasePriceInCurrency DECIMAL(19, 4) NOT NULL DEFAULT 0,
    PurchaseCurrency NVARCHAR(3) NULL,
    BarCode NVARCHAR(50) NULL);
CREATE TABLE dbo.ProductUnitsOfMeasure (
    ProductId INT NOT NULL REFERENCES dbo.Products(Id),
    OrderNumber INT NOT NULL,
    Symbol NVARCHAR(10) NOT NULL,
    ConversionFactor FLOAT NOT NULL DEFAULT 1,
    PRIMARY KEY (ProductId, OrderNumber));
CREATE TABLE dbo.ProductSetElements (
    SetId INT NOT NULL REFERENCES dbo.Products(Id),
    ElementId INT NOT NULL REFERENCES dbo.Products(Id),
    Count FLOAT NOT NULL DEFAULT 1,
    PRIMARY KEY (SetId, ElementId));

-- 011/012 common business and metadata layer (H011): dictionaries, attachments, column layouts
GO
IF SCHEMA_ID('HM') IS NULL EXEC('CREATE SCHEMA HM');
GO
CREATE TABLE SSCommon.STElementKinds (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL UNIQUE,
    Shortcut NVARCHAR(50) NULL,
    Title NVARCHAR(255) NULL);
CREATE TABLE HM.TradeDictionaryElements (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL DEFAULT NEWID(),
    DictionaryShortcut NVARCHAR(50) NOT NULL,
    Shortcut NVARCHAR(50) NULL,
    Description NVARCHAR(255) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    DocumentTypeId INT NOT NULL DEFAULT 0,
    IsVatRegister BIT NOT NULL DEFAULT 0);
CREATE TABLE Common.Attachments (
    Id INT IDENTITY PRIMARY KEY,
    Name NVARCHAR(260) NOT NULL,
    Description NVARCHAR(MAX) NULL,
    OwnerType NVARCHAR(100) NOT NULL,
    OwnerId INT NOT NULL,
    CreatedByUserId INT NOT NULL,
    CreatedDateTime DATETIME NOT NULL,
    Tags NVARCHAR(MAX) NULL,
    Content VARBINARY(MAX) NULL);
CREATE TABLE Common.UserSettings (
    Id INT IDENTITY PRIMARY KEY,
    App NVARCHAR(100) NOT NULL,
    UserId INT NULL,
    SettingKey NVARCHAR(200) NOT NULL,
    SettingName NVARCHAR(200) NOT NULL,
    LastUsed BIT NOT NULL DEFAULT 0,
    Irremovable BIT NOT NULL DEFAULT 0,
    Value NVARCHAR(MAX) NULL);
CREATE TABLE SSCommon.CardIndexViews (
    Name NVARCHAR(100) NOT NULL PRIMARY KEY,
    Visibility INT NOT NULL);

-- 005 pricing (H005): selling prices, price lists, edit locks, settings
CREATE TABLE dbo.ProductSellingPrices (
    ProductId INT NOT NULL REFERENCES dbo.Products(Id),
    TypeId INT NOT NULL REFERENCES dbo.SellingPriceTypes(Id),
    Value DECIMAL(19, 4) NOT NULL DEFAULT 0,
    Currency NVARCHAR(3) NULL,
    IsConnectedWithBasePrice BIT NOT NULL DEFAULT 0,
    MarkUp DECIMAL(19, 4) NOT NULL DEFAULT 0,
    Margin DECIMAL(19, 4) NOT NULL DEFAULT 0,
    PRIMARY KEY (ProductId, TypeId));
CREATE TABLE dbo.PriceLists (
    Id INT IDENTITY PRIMARY KEY,
    Name NVARCHAR(40) NOT NULL,
    Description NVARCHAR(80) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    Type INT NOT NULL DEFAULT 0,
    Priority SMALLINT NOT NULL DEFAULT 5,
    IsForAllContractors BIT NOT NULL DEFAULT 1,
    DateFrom DATETIME NULL,
    DateTo DATETIME NULL,
    DepartmentId INT NULL,
    ConnectionType INT NOT NULL DEFAULT 0,
    MinPriorityForCombinedPriceLists SMALLINT NOT NULL DEFAULT 5,
    IsValidInSpecificWeekDays BIT NOT NULL DEFAULT 0,
    IsValidOnMonday BIT NOT NULL DEFAULT 1,
    IsValidOnTuesday BIT NOT NULL DEFAULT 1,
    IsValidOnWednesday BIT NOT NULL DEFAULT 1,
    IsValidOnThursday BIT NOT NULL DEFAULT 1,
    IsValidOnFriday BIT NOT NULL DEFAULT 1,
    IsValidOnSaturday BIT NOT NULL DEFAULT 1,
    IsValidOnSunday BIT NOT NULL DEFAULT 1,
    Notice NVARCHAR(MAX) NULL);
CREATE TABLE dbo.PriceListProductPrices (
    PriceListId INT NOT NULL REFERENCES dbo.PriceLists(Id),
    ProductId INT NOT NULL,
    TypeId INT NOT NULL,
    Value DECIMAL(19, 4) NOT NULL DEFAULT 0,
    Currency NVARCHAR(3) NULL,
    PRIMARY KEY (PriceListId, ProductId, TypeId));
CREATE TABLE dbo.PriceListProductKindPrices (
    PriceListId INT NOT NULL REFERENCES dbo.PriceLists(Id),
    ProductKindId INT NOT NULL,
    TypeId INT NOT NULL,
    Value DECIMAL(19, 4) NOT NULL DEFAULT 0,
    Currency NVARCHAR(3) NULL,
    PRIMARY KEY (PriceListId, ProductKindId, TypeId));
CREATE TABLE dbo.PriceListContractors (
    PriceListId INT NOT NULL REFERENCES dbo.PriceLists(Id),
    ContractorId INT NOT NULL,
    PRIMARY KEY (PriceListId, ContractorId));
CREATE TABLE dbo.PriceListContractorKinds (
    PriceListId INT NOT NULL REFERENCES dbo.PriceLists(Id),
    ContractorKindId INT NOT NULL,
    PRIMARY KEY (PriceListId, ContractorKindId));
-- Quantity discounts of a product (by the amount from which each holds) and contractors' individual discounts (PriceRepository).
CREATE TABLE dbo.ProductQuantityDiscounts (
    ProductId INT NOT NULL REFERENCES dbo.Products(Id),
    FromAmount DECIMAL(19, 4) NOT NULL,
    IsPrice BIT NOT NULL DEFAULT 0,
    Value DECIMAL(19, 4) NOT NULL,
    Currency NVARCHAR(3) NOT NULL DEFAULT '%',
    PRIMARY KEY (ProductId, FromAmount));
CREATE TABLE dbo.ContractorDiscounts (
    ContractorId INT NOT NULL PRIMARY KEY,
    Discount FLOAT NOT NULL);
-- Documents that used a price list (written by the document engine).
CREATE TABLE dbo.PriceListUsages (
    PriceListId INT NOT NULL REFERENCES dbo.PriceLists(Id),
    DocumentId INT NOT NULL,
    PRIMARY KEY (PriceListId, DocumentId));
CREATE TABLE dbo.AppLocks (
    ResourceType INT NOT NULL,
    ResourceId INT NOT NULL,
    Owner UNIQUEIDENTIFIER NOT NULL,
    LockMode INT NOT NULL,
    PRIMARY KEY (ResourceType, ResourceId));
CREATE TABLE dbo.HmfSettings (
    Id INT PRIMARY KEY,
    Name NVARCHAR(100) NULL,
    Value FLOAT NOT NULL DEFAULT 0);

-- 010 SOD import (H010): the native application's tables its given SQL reads and writes (HM.KH, HM.ZZ,
-- HM.DK, only the columns it names), document types and series, payment forms, purchase document kinds,
-- and the document store with its attachments
GO
IF SCHEMA_ID('HM') IS NULL EXEC('CREATE SCHEMA HM');
GO
CREATE TABLE HM.KH (
    id INT PRIMARY KEY,
    kod NVARCHAR(50) NULL,
    nazwa NVARCHAR(255) NULL,
    plattyp INT NULL,
    uwagi NVARCHAR(MAX) NULL);
CREATE TABLE HM.ZZ (
    typ INT NOT NULL,
    id1 INT NOT NULL,
    id2 INT NOT NULL);
CREATE TABLE HM.DK (
    id INT PRIMARY KEY,
    accountId INT NULL,
    splitPayment BIT NOT NULL DEFAULT 0,
    checkWL BIT NOT NULL DEFAULT 0,
    jpk_v7 NVARCHAR(255) NULL);
CREATE TABLE dbo.PaymentForms (
    Id INT IDENTITY PRIMARY KEY,
    Name NVARCHAR(100) NOT NULL,
    Long INT NOT NULL DEFAULT 0,
    RegistryType INT NOT NULL DEFAULT 0);
CREATE TABLE dbo.DocumentTypes (
    Id INT IDENTITY PRIMARY KEY,
    Code NVARCHAR(20) NOT NULL,
    Name NVARCHAR(100) NULL,
    Active BIT NOT NULL DEFAULT 1,
    Character INT NOT NULL,
    BaseType INT NOT NULL);
CREATE TABLE dbo.DocumentNumerations (
    Id INT IDENTITY PRIMARY KEY,
    DocumentTypeId INT NOT NULL REFERENCES dbo.DocumentTypes(Id),
    Shortcut NVARCHAR(20) NOT NULL);
CREATE TABLE dbo.DocumentTypePermissions (
    UserId INT NOT NULL,
    TypeCode NVARCHAR(20) NOT NULL,
    PRIMARY KEY (UserId, TypeCode));
CREATE TABLE dbo.PurchaseDocumentKinds (
    Id INT IDENTITY PRIMARY KEY,
    Code NVARCHAR(50) NOT NULL,
    CardName NVARCHAR(100) NOT NULL);
CREATE TABLE dbo.Documents (
    Guid UNIQUEIDENTIFIER PRIMARY KEY);
CREATE TABLE dbo.DocumentAttachments (
    Id INT IDENTITY PRIMARY KEY,
    DocumentGuid UNIQUEIDENTIFIER NOT NULL REFERENCES dbo.Documents(Guid),
    Type INT NOT NULL,
    ContentType UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(260) NULL,
    Description NVARCHAR(MAX) NULL,
    Content VARBINARY(MAX) NOT NULL);
CREATE TABLE dbo.Currencies (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(3) NOT NULL,
    Name NVARCHAR(50) NULL,
    IsActive BIT NOT NULL DEFAULT 1);
CREATE TABLE dbo.ContractorKinds (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(20) NOT NULL,
    Name NVARCHAR(100) NULL);

-- 008/009 products and orders modules (H008): kinds, catalogs, units of measure, stock, last viewed
-- items, and the views the card indexes and look-ups read (orders' lists read the native
-- application's order tables and are not created here)
CREATE TABLE dbo.ProductKinds (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(20) NOT NULL,
    Name NVARCHAR(100) NULL);
CREATE TABLE dbo.ForeignOrderKinds (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(20) NOT NULL,
    Name NVARCHAR(100) NULL);
CREATE TABLE dbo.OwnOrderKinds (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(20) NOT NULL,
    Name NVARCHAR(100) NULL);
CREATE TABLE HM.ProductCatalog (
    id INT IDENTITY PRIMARY KEY,
    Name NVARCHAR(100) NOT NULL);
CREATE TABLE HM.ForeignOrderCatalog (
    Id INT IDENTITY PRIMARY KEY,
    Name NVARCHAR(100) NOT NULL);
CREATE TABLE HM.OwnOrderCatalog (
    Id INT IDENTITY PRIMARY KEY,
    Name NVARCHAR(100) NOT NULL);
CREATE TABLE dbo.UnitsOfMeasure (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(10) NOT NULL,
    Name NVARCHAR(50) NULL,
    IsActive BIT NOT NULL DEFAULT 1);
CREATE TABLE dbo.InventoryStates (
    ProductId INT NOT NULL REFERENCES dbo.Products(Id),
    InventoryId INT NOT NULL,
    AmountInStore FLOAT NOT NULL DEFAULT 0,
    AmountToSale FLOAT NOT NULL DEFAULT 0,
    PRIMARY KEY (ProductId, InventoryId));
CREATE TABLE dbo.CardIndexLastViewedItems (
    UserId INT NOT NULL,
    CardIndexName NVARCHAR(100) NOT NULL,
    ItemId INT NOT NULL,
    ViewedAt DATETIME NOT NULL,
    PRIMARY KEY (UserId, CardIndexName, ItemId));
GO
CREATE VIEW HM.ProductsShortView AS
    SELECT Id, Shortcut, Name, CAST(NULL AS NVARCHAR(50)) AS BarCode, CAST(Type AS NVARCHAR(10)) AS ItemType, IsActive
    FROM dbo.Products;
GO
CREATE VIEW HM.ContractorsShortView AS
    SELECT Id, Shortcut, Name, Active FROM SSCommon.STContractors;
GO
CREATE VIEW HM.ContractorsBaseViewWithoutGUK AS
    SELECT Id, Shortcut, Name, NIP, CAST(NULL AS NVARCHAR(100)) AS City, Active FROM SSCommon.STContractors;
GO
CREATE VIEW HM.ContractorsBaseView AS
    SELECT Id, Shortcut, Name, NIP, CAST(NULL AS NVARCHAR(100)) AS City, Active, CAST(Guid AS NVARCHAR(36)) AS GUK
    FROM SSCommon.STContractors;
GO
CREATE VIEW HM.ProductsCardIndexView AS
    SELECT p.Id, p.Shortcut, p.Name, CAST('Wszystkie' AS NVARCHAR(20)) AS InventoryCode, u.Id AS UserId
    FROM dbo.Products p CROSS JOIN SSCommon.USUsers u;
GO
CREATE VIEW HM.ProductsCardIndexView2 AS
    SELECT p.Id, p.Shortcut, p.Name, CAST(i.Shortcut AS NVARCHAR(20)) AS InventoryCode, u.UserId
    FROM dbo.Products p JOIN dbo.InventoryStates s ON s.ProductId = p.Id
    JOIN dbo.Inventories i ON i.Id = s.InventoryId JOIN dbo.UserInventories u ON u.InventoryId = i.Id;
GO
CREATE VIEW HM.PricesListCardIndexView AS
    SELECT Id, Name, IsActive FROM dbo.PriceLists;
GO
-- The contractor and product look-ups with additional-field (dimension) columns: the plain rows, to
-- which the refreshers' classification columns are added when the classifications have fields.
CREATE VIEW HM.ContractorsBaseCFView AS
    SELECT * FROM HM.ContractorsBaseView;
GO
CREATE VIEW HM.ContractorsBaseCFViewWithoutGUK AS
    SELECT * FROM HM.ContractorsBaseViewWithoutGUK;
GO
CREATE FUNCTION HM.ft_ProductsShortCFInventoryState(@userId INT, @inventoryId INT, @showEmptyState INT, @ignoreServices INT)
RETURNS TABLE AS RETURN (
    SELECT p.Id, p.Shortcut, p.Name, CAST(NULL AS NVARCHAR(50)) AS BarCode, CAST(p.Type AS NVARCHAR(10)) AS ItemType, p.IsActive,
        CAST(ISNULL(SUM(s.AmountInStore), 0) AS FLOAT) AS AmountInStore, CAST(ISNULL(SUM(s.AmountToSale), 0) AS FLOAT) AS AmountToSale
    FROM dbo.Products p
    LEFT JOIN dbo.InventoryStates s ON s.ProductId = p.Id
        AND s.InventoryId IN (SELECT InventoryId FROM dbo.UserInventories WHERE UserId = @userId)
        AND (@inventoryId IS NULL OR s.InventoryId = @inventoryId)
    WHERE p.IsActive = 1 AND (@ignoreServices = 0 OR p.Type NOT IN (1, 6))
    GROUP BY p.Id, p.Shortcut, p.Name, p.Type, p.IsActive
    HAVING @showEmptyState = 1 OR ISNULL(SUM(s.AmountInStore), 0) <> 0);
GO

-- 002 view layer (H011): document number, issue date and base type (HM.DK) read by the line
-- dimensioning views and the issue-date rule, the change history and KSeF departments card indexes
GO
ALTER TABLE HM.DK ADD kod NVARCHAR(50) NULL, data DATETIME NULL, typ INT NULL;
CREATE TABLE HM.ChangeHistory (
    Id INT IDENTITY PRIMARY KEY,
    ChangeDate DATETIME NOT NULL,
    UserLogin NVARCHAR(100) NULL,
    ObjectType NVARCHAR(100) NULL,
    ObjectName NVARCHAR(255) NULL,
    Description NVARCHAR(MAX) NULL);
CREATE TABLE HM.KSeFDepartments (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(50) NOT NULL,
    Name NVARCHAR(255) NULL,
    KsefIdentifier NVARCHAR(100) NULL);
GO
CREATE VIEW HM.ChangeHistoryCardIndexView AS SELECT Id, ChangeDate, UserLogin, ObjectType, ObjectName, Description FROM HM.ChangeHistory;
GO
CREATE VIEW HM.KSeFDepartmentsCardIndexView AS SELECT Id, Shortcut, Name, KsefIdentifier FROM HM.KSeFDepartments;
GO
-- orders (H008): the own and foreign orders with their positions, as the orders card indexes read
-- them; every user sees every order (the views carry the user for the lists' user filter)
CREATE TABLE dbo.Orders (
    Id INT IDENTITY PRIMARY KEY,
    IsOwn BIT NOT NULL,
    Number NVARCHAR(50) NULL,
    DocumentTypeId INT NULL REFERENCES dbo.DocumentTypes(Id),
    KindId INT NULL,
    CatalogId INT NULL);
CREATE TABLE dbo.OrderPositions (
    Id INT IDENTITY PRIMARY KEY,
    OrderId INT NOT NULL REFERENCES dbo.Orders(Id),
    ProductId INT NULL REFERENCES dbo.Products(Id),
    Quantity FLOAT NOT NULL DEFAULT 0);
GO
CREATE VIEW HM.OwnOrdersCardIndexView AS
    SELECT o.Id, o.Number, u.Id AS UserId FROM dbo.Orders o CROSS JOIN SSCommon.USUsers u WHERE o.IsOwn = 1;
GO
CREATE VIEW HM.ForeignOrdersCardIndexView AS
    SELECT o.Id, o.Number, u.Id AS UserId FROM dbo.Orders o CROSS JOIN SSCommon.USUsers u WHERE o.IsOwn = 0;
GO
CREATE VIEW HM.OwnOrdersPositionsDocumentsCardIndexView AS
    SELECT p.Id, p.OrderId AS Super FROM dbo.OrderPositions p JOIN dbo.Orders o ON o.Id = p.OrderId WHERE o.IsOwn = 1;
GO
CREATE VIEW HM.ForeignOrdersPositionsDocumentsCardIndexView AS
    SELECT p.Id, p.OrderId AS Super FROM dbo.OrderPositions p JOIN dbo.Orders o ON o.Id = p.OrderId WHERE o.IsOwn = 0;
GO
-- 006/013/014 inventory documents (H006): documents with lines, deliveries and the lines'
-- settlements on them, reservations, the lookups of the document screens, additional fields and
-- their values, files, notes, the company's printout data and printout templates
CREATE TABLE HM.InventoryDocuments (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL,
    BaseType SMALLINT NOT NULL,
    DocumentTypeShortcut NVARCHAR(20) NULL,
    NumerationShortcut NVARCHAR(20) NULL,
    DocumentNumber NVARCHAR(50) NULL,
    IsIssued BIT NOT NULL DEFAULT 0,
    Canceled INT NOT NULL DEFAULT 0,
    HmImported BIT NOT NULL DEFAULT 0,
    DocumentStatus SMALLINT NOT NULL DEFAULT 0,
    DocumentStatusDescription NVARCHAR(100) NULL,
    InventoryId INT NULL,
    CatalogId INT NULL,
    KindId INT NULL,
    Tag INT NOT NULL DEFAULT 0,
    Description NVARCHAR(255) NULL,
    IssueDate DATETIME NULL,
    OperationDate DATETIME NULL,
    Deadline DATETIME NULL,
    RecipientName NVARCHAR(100) NULL,
    Issuer NVARCHAR(100) NULL,
    AccountingPattern NVARCHAR(50) NULL,
    ReservationType SMALLINT NOT NULL DEFAULT 0,
    ValueNet DECIMAL(19, 2) NOT NULL DEFAULT 0,
    ContractorId INT NULL,
    ContractorName NVARCHAR(255) NULL,
    AddressName NVARCHAR(100) NULL,
    Street NVARCHAR(100) NULL,
    HouseNumber NVARCHAR(20) NULL,
    FlatNumber NVARCHAR(20) NULL,
    PostalCode NVARCHAR(20) NULL,
    City NVARCHAR(100) NULL,
    CountryCode NVARCHAR(10) NULL,
    Nip NVARCHAR(20) NULL);
CREATE TABLE HM.InventoryPositions (
    Id INT IDENTITY PRIMARY KEY,
    DocumentId INT NOT NULL REFERENCES HM.InventoryDocuments(Id),
    Guid UNIQUEIDENTIFIER NOT NULL,
    OrdinalNumber SMALLINT NOT NULL,
    ProductId INT NULL,
    ProductShortcut NVARCHAR(50) NULL,
    Description NVARCHAR(255) NULL,
    UnitOfMeasurement NVARCHAR(10) NULL,
    EvidenceUnitOfMeasurement NVARCHAR(10) NULL,
    Quantity DECIMAL(19, 4) NOT NULL,
    EvidenceQuantity DECIMAL(19, 4) NOT NULL,
    Price FLOAT NOT NULL DEFAULT 0,
    ValueNet DECIMAL(19, 2) NOT NULL DEFAULT 0,
    ReservationType SMALLINT NOT NULL DEFAULT 0,
    AccountingPattern NVARCHAR(50) NULL,
    SettlementMethod SMALLINT NOT NULL DEFAULT 0);
CREATE TABLE HM.WarehouseDeliveries (
    Id INT IDENTITY PRIMARY KEY,
    Guid UNIQUEIDENTIFIER NOT NULL,
    ProductId INT NOT NULL,
    InventoryId INT NOT NULL,
    Name NVARCHAR(100) NULL,
    CountryOfOriginId INT NULL,
    Date DATETIME NULL,
    IsExhausted BIT NOT NULL DEFAULT 0,
    IsIssued BIT NOT NULL DEFAULT 0,
    Price DECIMAL(19, 6) NOT NULL DEFAULT 0,
    StockQuantity DECIMAL(19, 4) NOT NULL DEFAULT 0,
    StockValue DECIMAL(19, 2) NOT NULL DEFAULT 0,
    AvailableQuantity DECIMAL(19, 4) NOT NULL DEFAULT 0,
    AvailableValue DECIMAL(19, 2) NOT NULL DEFAULT 0,
    IsQuantitativeReservation BIT NOT NULL DEFAULT 0);
CREATE TABLE HM.InventoryPositionSettlements (
    Id INT IDENTITY PRIMARY KEY,
    PositionId INT NOT NULL REFERENCES HM.InventoryPositions(Id),
    DeliveryId INT NOT NULL REFERENCES HM.WarehouseDeliveries(Id),
    OperationDate DATETIME NOT NULL,
    Quantity DECIMAL(19, 4) NOT NULL,
    Value DECIMAL(19, 2) NOT NULL);
CREATE TABLE HM.ProductReservations (
    Id INT IDENTITY PRIMARY KEY,
    TableId INT NOT NULL,
    DocumentId INT NULL,
    DocumentGuid UNIQUEIDENTIFIER NOT NULL,
    PositionId INT NULL,
    PositionGuid UNIQUEIDENTIFIER NOT NULL,
    ProductId INT NOT NULL,
    InventoryId INT NOT NULL,
    DeliveryId INT NULL REFERENCES HM.WarehouseDeliveries(Id),
    ContractorId INT NULL,
    Quantity DECIMAL(19, 4) NOT NULL,
    ReservationDate DATETIME NOT NULL,
    IsTemporary BIT NOT NULL DEFAULT 1);
CREATE TABLE HM.DocumentsTypesDescriptions (
    Id INT IDENTITY PRIMARY KEY,
    IdDocumentType INT NOT NULL,
    Description NVARCHAR(255) NOT NULL);
CREATE TABLE HM.DocumentCatalogs (
    Id INT PRIMARY KEY,
    ParentId INT NULL,
    Name NVARCHAR(100) NOT NULL);
CREATE TABLE HM.AccountingSchemes (
    Id INT IDENTITY PRIMARY KEY,
    Owner INT NOT NULL,
    Pattern NVARCHAR(50) NOT NULL,
    Name NVARCHAR(100) NULL,
    Active BIT NOT NULL DEFAULT 1);
CREATE TABLE HM.DictionaryEntries (
    Id INT IDENTITY PRIMARY KEY,
    DictionaryGuid UNIQUEIDENTIFIER NOT NULL,
    Shortcut NVARCHAR(50) NOT NULL,
    Name NVARCHAR(100) NULL);
CREATE TABLE HM.DocumentKinds (
    Id INT PRIMARY KEY,
    DocumentCharacter INT NOT NULL,
    Shortcut NVARCHAR(50) NOT NULL,
    Name NVARCHAR(100) NULL,
    Tag INT NOT NULL DEFAULT 0,
    DepartmentId INT NULL,
    DocumentTypeShortcut NVARCHAR(20) NULL,
    NumerationShortcut NVARCHAR(20) NULL,
    AccountingPattern NVARCHAR(50) NULL,
    ReservationType INT NOT NULL DEFAULT 0);
CREATE TABLE HM.DocumentTags (
    Id INT IDENTITY PRIMARY KEY,
    TagOwner NVARCHAR(50) NOT NULL,
    Shortcut NVARCHAR(50) NOT NULL,
    Name NVARCHAR(100) NULL,
    Active BIT NOT NULL DEFAULT 1);
CREATE TABLE HM.Countries (
    Id INT IDENTITY PRIMARY KEY,
    Shortcut NVARCHAR(10) NOT NULL,
    Name NVARCHAR(100) NOT NULL,
    IsActive BIT NOT NULL DEFAULT 1);
CREATE TABLE HM.ContractorPostOfficeAddresses (
    Id INT IDENTITY PRIMARY KEY,
    Khid INT NOT NULL,
    Name NVARCHAR(100) NULL);
CREATE TABLE HM.RelatedDocuments (
    DocumentId INT NOT NULL,
    TableId INT NOT NULL,
    RelatedDocumentId INT NOT NULL,
    RelatedTableId INT NOT NULL,
    RelatedDocumentNumber NVARCHAR(50) NULL);
CREATE TABLE HM.AdditionalFields (
    Id INT IDENTITY PRIMARY KEY,
    ClasificationGuid UNIQUEIDENTIFIER NOT NULL,
    DimensionSymbol NVARCHAR(50) NOT NULL,
    Name NVARCHAR(100) NULL,
    IsActive BIT NOT NULL DEFAULT 1);
CREATE TABLE HM.AdditionalFieldValues (
    ClasificationGuid UNIQUEIDENTIFIER NOT NULL,
    OwnerId INT NOT NULL,
    DimensionSymbol NVARCHAR(50) NOT NULL,
    Value NVARCHAR(MAX) NULL,
    PRIMARY KEY (ClasificationGuid, OwnerId, DimensionSymbol));
CREATE TABLE HM.DocumentFiles (
    Id INT IDENTITY PRIMARY KEY,
    DocumentId INT NOT NULL,
    TableId INT NOT NULL,
    FileName NVARCHAR(255) NOT NULL,
    Description NVARCHAR(255) NULL,
    Content VARBINARY(MAX) NULL,
    AddTime DATETIME NOT NULL,
    UserId INT NOT NULL DEFAULT 0,
    UserInfo NVARCHAR(100) NULL);
CREATE TABLE HM.DocumentNotes (
    DocumentId INT NOT NULL,
    TableId INT NOT NULL,
    Text NVARCHAR(MAX) NULL,
    PRIMARY KEY (DocumentId, TableId));
CREATE TABLE HM.CompanyData (
    Name NVARCHAR(255) NULL,
    Nip NVARCHAR(20) NULL,
    Street NVARCHAR(100) NULL,
    HouseNo NVARCHAR(20) NULL,
    ApartmentNo NVARCHAR(20) NULL,
    PostalCode NVARCHAR(20) NULL,
    City NVARCHAR(100) NULL);
CREATE TABLE HM.ReportTemplates (
    Id INT IDENTITY PRIMARY KEY,
    Name NVARCHAR(100) NOT NULL,
    DocumentType INT NOT NULL,
    IsDefault BIT NOT NULL DEFAULT 0,
    Layout VARBINARY(MAX) NULL);
GO
