-- Stand-in schema for Visma Administration's company database (the host program is not rebuilt).
-- The company database is one SQLite file, <CompanyPath>/foretag.db. Two stand-ins share it:
-- stubs/System.Data.OleDb (the project's SQL) and stubs/AdkNet4Wrapper (Visma's ADK .NET wrapper:
-- each ADK record is a row of these tables), so what one writes the other reads.
--
-- Names: lower case, as Visma's SQL names them. Where the project's code names a table or column
-- (its SQL strings, DataRow look-ups, WHERE fragments) that exact name is used; the rest are
-- short Swedish-style names chosen here. After each column, "-- Xxx" is the property name under
-- which the project's code reads or writes it on the ADK record (BELNOLIO.Adk.Models), so the
-- maker's record classes can map property → column; "code:" marks names taken from the code.
--
-- Types, chosen for what Mono.Data.Sqlite (used by both stand-ins) hands back:
--   TEXT COLLATE NOCASE  strings; compared case-insensitively like Visma's SQL Server collation
--   FLOAT                doubles (a column declared REAL comes back as System.Single: avoided)
--   INTEGER              whole numbers (document/row numbers; amounts in hundredths in verrad)
--   BIT                  flags, stored 0/1, read back as System.Boolean like SQL Server's bit
--   DATETIME             dates, stored as text 'yyyy-MM-dd HH:mm:ss', read back as System.DateTime
-- All tables are ordinary rowid tables (the ADK stand-in positions on rowid).
--
-- The common-files database <CommonFiles>/gemensam.db has its own schema in gemensam.sql.

PRAGMA foreign_keys = OFF;

-- =====================================================================================
-- The stand-in's own
-- =====================================================================================

-- Users the ADK stand-in accepts in AdkOpen (user case-insensitive, password exact); else 676.
CREATE TABLE adk_login (
    anvandare TEXT COLLATE NOCASE PRIMARY KEY,
    losenord  TEXT
);

-- =====================================================================================
-- Company parameters (ADK records Prm, Prm2)
-- =====================================================================================

-- One row. Field 0 of the ADK record PRM is the company name, so namn is the first column.
CREATE TABLE prm (
    namn       TEXT COLLATE NOCASE,            -- field 0: company name (PrmController.GetCompanyName)
    id         INTEGER PRIMARY KEY,
    orgnr      TEXT COLLATE NOCASE,
    adress1    TEXT COLLATE NOCASE,
    adress2    TEXT COLLATE NOCASE,
    postnr     TEXT COLLATE NOCASE,
    ort        TEXT COLLATE NOCASE,
    land       TEXT COLLATE NOCASE,
    telefon    TEXT COLLATE NOCASE,
    epost      TEXT COLLATE NOCASE,
    valutakod  TEXT COLLATE NOCASE DEFAULT 'SEK',
    stdprisl   TEXT COLLATE NOCASE,            -- default price list (AdkGetPrice when the customer has none)
    pris4dec   BIT DEFAULT 0,                  -- Price_4_decimals_activated
    husavdrag  BIT DEFAULT 0                   -- Tax_reduction_activated
);

-- One row: the four VAT rates in per cent (VAT codes 1..4).
CREATE TABLE prm2 (
    id     INTEGER PRIMARY KEY,
    moms1  FLOAT DEFAULT 25,                   -- Vat1
    moms2  FLOAT DEFAULT 12,                   -- Vat2
    moms3  FLOAT DEFAULT 6,                    -- Vat3
    moms4  FLOAT DEFAULT 0                     -- Vat4
);

-- =====================================================================================
-- Articles and their side registers
-- =====================================================================================

-- code: every column of the big article select (ArticlesModel.LoadBySQLAndCondition), the WHERE
-- fragments (artgrp, artnr, sortbegr, levnr1, bestpkt) and " select artnr, lagervara, ilager,
-- enhkod from art " (stock routines). pris, prisl and levtid are this schema's additions.
CREATE TABLE art (
    artnr       TEXT COLLATE NOCASE PRIMARY KEY, -- Number / ArticleNumber
    benaemn     TEXT COLLATE NOCASE,           -- Name
    benaemn_x   TEXT COLLATE NOCASE,           -- Name_x
    kortnamn    TEXT COLLATE NOCASE,           -- Short_name
    artgrp      TEXT COLLATE NOCASE,           -- Group
    kontkod     TEXT COLLATE NOCASE,           -- Accounting_code (→ artkont.kod)
    lagervara   BIT DEFAULT 0,                 -- Stock_goods
    enhkod      TEXT COLLATE NOCASE,           -- Unit_code (→ enhet.kod)
    sortbegr    TEXT COLLATE NOCASE,           -- Sort_order
    ilager      FLOAT DEFAULT 0,               -- Quantity_in_stock (moved by manual deliveries)
    resant      FLOAT DEFAULT 0,               -- Quantity_reserved
    bestpkt     FLOAT,                         -- Order_point
    minbestal   FLOAT,                         -- Minimum_order
    maxniva     FLOAT,                         -- Maximum_order
    inkbest     FLOAT,                         -- Incoming_qty
    inklevtid   FLOAT,                         -- Incoming_delivery_delay
    lagerpl     TEXT COLLATE NOCASE,           -- Place_in_stock
    vikt        FLOAT,                         -- Weight
    volym       FLOAT,                         -- Volume
    levnr1      TEXT COLLATE NOCASE,           -- Supplier_number (main supplier, → lev.levnr)
    fktdat      DATETIME,                      -- Invoice_date
    prisaendat  DATETIME,                      -- Price_change_date
    invdat      DATETIME,                      -- Inventory_date
    invantal    FLOAT,                         -- Inventory_quantity
    invdiff     FLOAT,                         -- Inventory_difference
    invdiffack  FLOAT,                         -- Inventory_accumulate
    tmpinvant   FLOAT,                         -- Inventory_qty_temp
    tmpinvdat   DATETIME,                      -- Inventory_date_temp
    tmpilager   FLOAT,                         -- In_stock_temp
    invflg      BIT DEFAULT 0,                 -- Inventory_flag
    seninkpris  FLOAT,                         -- Last_purchase_price
    restn_ej    BIT DEFAULT 0,                 -- Note_of_outstanding_articles
    ursprland   TEXT COLLATE NOCASE,           -- Land_of_origin
    urslandkod  TEXT COLLATE NOCASE,           -- Land_of_origin_code
    exportkod   TEXT COLLATE NOCASE,           -- Export_code
    anm1        TEXT COLLATE NOCASE,           -- Remark1
    anm2        TEXT COLLATE NOCASE,           -- Remark2
    dokument    TEXT COLLATE NOCASE,           -- Document_path
    utgaaende   BIT DEFAULT 0,                 -- Closing_flag
    klk_inpris  FLOAT,                         -- Estimated_purchase_price
    klk_frakt   FLOAT,                         -- Estimated_cargo_fee
    klk_oevr    FLOAT,                         -- Estimated_other
    lvaerde     FLOAT,                         -- Stock_value
    lvaerdetmp  FLOAT,                         -- Stockvalue_temp
    lvaerde_fl  BIT DEFAULT 0,                 -- Stockvalue_invalid_flag
    lvrdant     FLOAT,                         -- Stockvalue_qty
    lvrdanttmp  FLOAT,                         -- Stockvalue_qty_temp
    lvaerdebak  FLOAT,                         -- Stockvalue_back_dated_val
    lvrdantbak  FLOAT,                         -- Stockvalue_back_dated_qty
    bakdat      BIT DEFAULT 0,                 -- Back_dated
    arttyp      TEXT COLLATE NOCASE,           -- Type_of_article
    kny_inpris  FLOAT,                         -- Estimated_purchase_price_new
    kny_frakt   FLOAT,                         -- Estimated_freight_new
    kny_oevr    FLOAT,                         -- Estimated_other_new
    klk_datum   DATETIME,                      -- Price_calculation_date
    klk_omr_fl  BIT DEFAULT 0,                 -- Price_calculation_flag
    tmp_c       TEXT COLLATE NOCASE,           -- tmp_c
    streckkod   TEXT COLLATE NOCASE,           -- Bar_code
    bild        TEXT COLLATE NOCASE,           -- Image_path
    webshop     BIT DEFAULT 0,                 -- Webshop
    imagedel    BIT DEFAULT 0,                 -- Image_del
    typ         TEXT COLLATE NOCASE,           -- Type
    strkodtyp   FLOAT,                         -- Bar_code_type
    inaktiv     BIT DEFAULT 0,                 -- Inactive
    tmpantetk   FLOAT,                         -- tmpantetk
    h_typid     TEXT COLLATE NOCASE,           -- Tax_reduction_types_id
    timestamp   DATETIME,                      -- Timestamp (set by the ADK stand-in on add/update)
    pris        FLOAT,                         -- Price (the article's price in prisl; schema's addition)
    prisl       TEXT COLLATE NOCASE,           -- Price_list (schema's addition)
    levtid      FLOAT                          -- Time_of_delivery (schema's addition)
);

-- code: artnote.txt joined on artnr in the article select. Article.Notes.
CREATE TABLE artnote (
    artnr  TEXT COLLATE NOCASE PRIMARY KEY,
    txt    TEXT                                -- Notes
);

-- Article groups (ADK ArticleGroup; sort ADK_SORT_BY_FIELD_ONLY).
CREATE TABLE artgrp (
    kod   TEXT COLLATE NOCASE PRIMARY KEY,     -- Code
    text  TEXT COLLATE NOCASE                  -- Text
);

-- Units (ADK Unit; sort RK41_SORT_BY_UNIT_AND_CODE).
CREATE TABLE enhet (
    kod       TEXT COLLATE NOCASE PRIMARY KEY, -- Code
    text      TEXT COLLATE NOCASE,             -- Text
    iso       TEXT COLLATE NOCASE,             -- ISO
    decimaler INTEGER DEFAULT 0                -- Decimals
);

-- Article accounting codes (ArticleAccountingModel; art.kontkod). momskod 0..4 picks the VAT rate prm2.momsN.
CREATE TABLE artkont (
    kod        TEXT COLLATE NOCASE PRIMARY KEY,
    text       TEXT COLLATE NOCASE,
    momskod    INTEGER DEFAULT 1,              -- VAT code: 0 none, 1..4 = prm2.moms1..moms4
    forskonto  TEXT COLLATE NOCASE,            -- sales account
    inkkonto   TEXT COLLATE NOCASE             -- purchase account
);

-- Languages (LanguageLookupModel: Code, IsISO).
CREATE TABLE sprak (
    kod   TEXT COLLATE NOCASE PRIMARY KEY,     -- Code
    text  TEXT COLLATE NOCASE,
    iso   BIT DEFAULT 0                        -- IsISO
);

-- Article names per language (ArticleNameLM: ArticleNo, Code, Name, Name2).
CREATE TABLE artspr (
    artnr     TEXT COLLATE NOCASE,             -- ArticleNo
    sprakkod  TEXT COLLATE NOCASE,             -- Code
    benaemn   TEXT COLLATE NOCASE,             -- Name
    benaemn2  TEXT COLLATE NOCASE,             -- Name2
    PRIMARY KEY (artnr, sprakkod)
);

-- Countries (ADK Country; sort ADK_COUNTRY_Id).
CREATE TABLE land (
    kod   TEXT COLLATE NOCASE PRIMARY KEY,     -- Code
    namn  TEXT COLLATE NOCASE                  -- Name
);

-- Extended fields of articles (ExtendedField: ReportFieldName, ReportFullFieldName) and values.
CREATE TABLE extfalt (
    id        INTEGER PRIMARY KEY,
    tabell    TEXT COLLATE NOCASE DEFAULT 'art',
    namn      TEXT COLLATE NOCASE,             -- ReportFieldName
    fullnamn  TEXT COLLATE NOCASE,             -- ReportFullFieldName
    typ       TEXT COLLATE NOCASE              -- S string, D date, N number, B boolean
);

CREATE TABLE extvarde (
    tabell  TEXT COLLATE NOCASE DEFAULT 'art',
    nyckel  TEXT COLLATE NOCASE,               -- the record's key (artnr)
    faltid  INTEGER,                           -- extfalt.id
    varde   TEXT,
    PRIMARY KEY (tabell, nyckel, faltid)
);

-- Stock-take counts (ADK Inventory, SQLPad's performance test).
CREATE TABLE inventering (
    artnr  TEXT COLLATE NOCASE PRIMARY KEY,    -- Article_number
    antal  FLOAT,                              -- Quantity
    datum  DATETIME
);

-- =====================================================================================
-- Prices
-- =====================================================================================

-- Price lists (ADK PriceList).
CREATE TABLE prislista (
    kod        TEXT COLLATE NOCASE PRIMARY KEY, -- Code
    text       TEXT COLLATE NOCASE,            -- Text
    valutakod  TEXT COLLATE NOCASE,            -- Currency
    sprakkod   TEXT COLLATE NOCASE,            -- LanguageCode
    inklmoms   BIT DEFAULT 0,                  -- IncludingVat
    anm        TEXT COLLATE NOCASE,            -- Note
    avrund1    FLOAT,                          -- RoundOff1
    avrund2    FLOAT,                          -- RoundOff2
    avrund3    FLOAT,                          -- RoundOff3
    avrund4    FLOAT,                          -- RoundOff4
    timestamp  DATETIME                        -- TimeStamp
);

-- code: pris(artnr, prisl, antal) in PriceListsModel / PricelistModelItem. One row per article,
-- price list and quantity step; antal NULL is the base price ("not antal is null" = the steps).
-- ADK PriceItem, sort ADK_PRI_Id (artnr, prisl, antal).
CREATE TABLE pris (
    artnr      TEXT COLLATE NOCASE,            -- ArticleNumber
    prisl      TEXT COLLATE NOCASE,            -- PriceList (→ prislista.kod)
    antal      FLOAT,                          -- Quantity (NULL: base price)
    pris       FLOAT,                          -- Price
    bas        BIT DEFAULT 0,                  -- Base
    procent    FLOAT,                          -- PerCent
    aendat     DATETIME,                       -- DateOfChange
    timestamp  DATETIME,                       -- TimeStamp
    PRIMARY KEY (artnr, prisl, antal)
);

-- code: inkpris(artnr, levnr, levartnr, pris, antal, grund) in ArticlesModel, PurchasePricesModel,
-- ExportPurchasePricesSearchCondition. grund = 1 marks the main supplier's price.
-- ADK PurchasePrice, sorts RK123 (artnr, levnr) and RK124 (artnr, levnr, antal).
CREATE TABLE inkpris (
    artnr      TEXT COLLATE NOCASE,            -- ArticleNumber
    levnr      TEXT COLLATE NOCASE,            -- SupplierNumber
    antal      FLOAT,                          -- Quantity (NULL: base price)
    levartnr   TEXT COLLATE NOCASE,            -- SupplierArticleNumber
    pris       FLOAT,                          -- Price
    grund      BIT DEFAULT 0,                  -- Base
    procent    FLOAT,                          -- PricePercent
    aendat     DATETIME,                       -- Change_date
    pris_ny    FLOAT,                          -- Price_new
    timestamp  DATETIME,
    PRIMARY KEY (artnr, levnr, antal)
);

-- =====================================================================================
-- Customers, suppliers, contacts
-- =====================================================================================

-- code: kund.kundnr (" select kundnr from kund "). ADK Customer, sort SORT_NUMBER.
CREATE TABLE kund (
    kundnr        TEXT COLLATE NOCASE PRIMARY KEY, -- Number
    namn          TEXT COLLATE NOCASE,         -- Name
    orgnr         TEXT COLLATE NOCASE,         -- OrgNumber
    adress1       TEXT COLLATE NOCASE,         -- Mailingadress1
    adress2       TEXT COLLATE NOCASE,         -- Mailingadress2
    besoksadr     TEXT COLLATE NOCASE,         -- Visitingadress
    postnr        TEXT COLLATE NOCASE,         -- Zipcode
    ort           TEXT COLLATE NOCASE,         -- City
    land          TEXT COLLATE NOCASE,         -- Country
    landkod       TEXT COLLATE NOCASE,         -- CodeOfCountry
    eanloc        TEXT COLLATE NOCASE,         -- EANLoc
    levnamn       TEXT COLLATE NOCASE,         -- DeliveryName
    levadress1    TEXT COLLATE NOCASE,         -- DeliveryMailingadress1
    levadress2    TEXT COLLATE NOCASE,         -- DeliveryMailingadress2
    levbesoksadr  TEXT COLLATE NOCASE,         -- DeliveryVisitingadress
    levpostnr     TEXT COLLATE NOCASE,         -- DeliveryZipcode
    levort        TEXT COLLATE NOCASE,         -- DeliveryCity
    levland       TEXT COLLATE NOCASE,         -- DeliveryCountry
    levlandkod    TEXT COLLATE NOCASE,         -- DeliveryCodeOfCountry
    leveanloc     TEXT COLLATE NOCASE,         -- DeliveryEanLoc
    levtelefon    TEXT COLLATE NOCASE,         -- Delivery_phone
    levtelefon2   TEXT COLLATE NOCASE,         -- Delivery_phone2
    levtelefon3   TEXT COLLATE NOCASE,         -- Delivery_phone3
    levfax        TEXT COLLATE NOCASE,         -- Delivery_fax
    momsnr        TEXT COLLATE NOCASE,         -- VATnr
    telefon       TEXT COLLATE NOCASE,         -- Phone1
    telefon2      TEXT COLLATE NOCASE,         -- Phone2
    telefon3      TEXT COLLATE NOCASE,         -- Phone3
    fax           TEXT COLLATE NOCASE,         -- Fax
    mobil         TEXT COLLATE NOCASE,         -- Mobile_phone
    kortnamn      TEXT COLLATE NOCASE,         -- Shortname
    erref         TEXT COLLATE NOCASE,         -- Referens
    epost         TEXT COLLATE NOCASE,         -- Email
    kategori      TEXT COLLATE NOCASE,         -- Category
    distrikt      TEXT COLLATE NOCASE,         -- District
    saljare       TEXT COLLATE NOCASE,         -- Salesman
    expavgift     BIT DEFAULT 0,               -- Dispatch_fee
    fraktavgift   BIT DEFAULT 0,               -- Cargo_fee
    paminnelse    BIT DEFAULT 0,               -- Reminder
    anteckn       TEXT,                        -- Notes
    sortbegr      TEXT COLLATE NOCASE,         -- Sortorder
    anm1          TEXT COLLATE NOCASE,         -- Remark1
    anm2          TEXT COLLATE NOCASE,         -- Remark2
    sprakkod      TEXT COLLATE NOCASE,         -- LanguageCode
    inaktiv       BIT DEFAULT 0,               -- Inactive
    aktiv         BIT DEFAULT 1,               -- IsActive
    byggtjanst    BIT DEFAULT 0,               -- BuildService
    webbkund      BIT DEFAULT 0,               -- Wscustomer
    edi_order     BIT DEFAULT 0,               -- Edi_Order
    edi_fakt      BIT DEFAULT 0,               -- Edi_Invoice
    edi_kred      BIT DEFAULT 0,               -- Edi_Creditinvoice
    edi_utskr_ord TEXT COLLATE NOCASE,         -- Edi_PrintOption_Order
    edi_utskr_fkt TEXT COLLATE NOCASE,         -- Edi_PrintOption_Invoice
    edi_utskr_kred TEXT COLLATE NOCASE,        -- Edi_PrintOption_Creditinvoice
    edi_mott_orgnr TEXT COLLATE NOCASE,        -- Edi_Receiver_id_Orgno
    edi_mott_ean  TEXT COLLATE NOCASE,         -- Edi_Receiver_id_Ean
    edi_mott_ovr  TEXT COLLATE NOCASE,         -- Edi_Receiver_id_Other_id
    rekl_epost    BIT DEFAULT 0,               -- Accept_commercial_email
    rekl_sms      BIT DEFAULT 0,               -- Accept_commercial_sms
    ej_orgnrkontroll BIT DEFAULT 0,            -- Ignore_orgno_check
    sign          TEXT COLLATE NOCASE,         -- Sign
    resenh        TEXT COLLATE NOCASE,         -- Profit_centre
    projekt       TEXT COLLATE NOCASE,         -- Project
    refoff_typ    TEXT COLLATE NOCASE,         -- RefOff_typ
    refoff_id     TEXT COLLATE NOCASE,         -- RefOff_id
    reford_typ    TEXT COLLATE NOCASE,         -- RefOrd_typ
    reford_id     TEXT COLLATE NOCASE,         -- RefOrd_id
    refflj_typ    TEXT COLLATE NOCASE,         -- RefFlj_typ
    refflj_id     TEXT COLLATE NOCASE,         -- RefFlj_id
    refxord_typ   TEXT COLLATE NOCASE,         -- RefXOrd_typ
    refxord_id    TEXT COLLATE NOCASE,         -- RefXOrd_id
    reffkt_typ    TEXT COLLATE NOCASE,         -- RefFkt_typ
    reffkt_id     TEXT COLLATE NOCASE,         -- RefFkt_id
    refxfkt_typ   TEXT COLLATE NOCASE,         -- RefXFkt_typ
    refxfkt_id    TEXT COLLATE NOCASE,         -- RefXFkt_id
    refkrv_typ    TEXT COLLATE NOCASE,         -- RefKrv_typ
    refkrv_id     TEXT COLLATE NOCASE,         -- RefKrv_id
    lev_id        INTEGER,                     -- Delivery_id
    utskr_fkt     INTEGER,                     -- PrintOption_invoice
    utskr_fkt_ex  INTEGER,                     -- PrintOption_invoice_ex
    utskr_ord     INTEGER,                     -- PrintOption_order
    utskr_ord_ex  INTEGER,                     -- PrintOption_order_ex
    utskr_fsedel  INTEGER,                     -- PrintOption_deliverynote
    utskr_off     INTEGER,                     -- PrintOption_offer
    utskr_kred    INTEGER,                     -- PrintOption_creditnote
    utskr_rfkt    INTEGER,                     -- PrintOption_interestinvoice
    utskr_kontant INTEGER,                     -- PrintOption_cash_invoice
    kopior_fkt    INTEGER,                     -- Copy_invoice
    kopior_fkt_ex INTEGER,                     -- Copy_invoice_ex
    kopior_kred   INTEGER,                     -- Copy_creditinvoice
    kopior_rfkt   INTEGER,                     -- Copy_interestinvoice
    kopior_ord    INTEGER,                     -- Copy_order
    kopior_ord_ex INTEGER,                     -- Copy_order_ex
    kopior_fsedel INTEGER,                     -- Copy_deliverynote
    kopior_off    INTEGER,                     -- Copy_offer
    kopior_kontant INTEGER,                    -- Copy_cash_invoice
    elektref      TEXT COLLATE NOCASE,         -- Electronic_reference
    tjanstelev    TEXT COLLATE NOCASE,         -- Service_provider
    ai_id         TEXT COLLATE NOCASE,         -- Ai_id
    valutakod     TEXT COLLATE NOCASE,         -- Currency
    kreditgrans   FLOAT,                       -- Credit_Limit (and KreditLimt: one value, two names)
    speditor      TEXT COLLATE NOCASE,         -- Dispatcher
    levsatt       TEXT COLLATE NOCASE,         -- DeliveryWay
    levvillk      TEXT COLLATE NOCASE,         -- TermsOfDelivery
    betvillk      TEXT COLLATE NOCASE,         -- TermsOfPayment
    rabavt        TEXT COLLATE NOCASE,         -- Discount_agreement (→ rabavt.kod)
    prisl         TEXT COLLATE NOCASE,         -- PriceList (→ prislista.kod)
    fktrabatt     FLOAT,                       -- Invoice_discount
    bankgiro      TEXT COLLATE NOCASE,         -- BGiro
    plusgiro      TEXT COLLATE NOCASE,         -- PGiro
    kravavgift    BIT DEFAULT 0,               -- Demand_fee
    rantefakt     BIT DEFAULT 0,               -- Interest_invoice
    restorder     BIT DEFAULT 0,               -- Note_of_outstanding_orders
    export        BIT DEFAULT 0,               -- Export
    samlingsfakt  BIT DEFAULT 0,               -- Summary_invoice
    eukund        BIT DEFAULT 0,               -- Eu_customer
    dokument      TEXT COLLATE NOCASE,         -- Document_path
    adress_bokf   BIT DEFAULT 0,               -- Address_to_booking
    husavdrag_fastighet TEXT COLLATE NOCASE,   -- Tax_reduction_description_of_property
    husavdrag_brforgnr  TEXT COLLATE NOCASE,   -- Tax_reduction_housing_cooperative_identity_number
    senfktdat     DATETIME,                    -- LastInvoice
    fordran       FLOAT,                       -- Customer_claim
    ackoms_i_ar   FLOAT,                       -- AccumulatedTurnoverThisYear
    ackoms_fg_ar  FLOAT,                       -- AccumulatedTurnoverLastYear
    timestamp     DATETIME                     -- Timestamp
);

-- code: lev.levnr, lev.namn, lev.valutakod (article select, purchase-price export).
-- ADK Supplier, sorts RK2_SORT_BY_KEY / ADK_NUMBER.
CREATE TABLE lev (
    levnr         TEXT COLLATE NOCASE PRIMARY KEY, -- Number
    namn          TEXT COLLATE NOCASE,         -- Name
    orgnr         TEXT COLLATE NOCASE,         -- Organisation_number
    adress1       TEXT COLLATE NOCASE,         -- Mailing_address
    adress2       TEXT COLLATE NOCASE,         -- Mailing_address2
    besoksadr     TEXT COLLATE NOCASE,         -- Visiting_address
    postnr        TEXT COLLATE NOCASE,         -- Zipcode
    ort           TEXT COLLATE NOCASE,         -- City
    land          TEXT COLLATE NOCASE,         -- Country
    landkod       TEXT COLLATE NOCASE,         -- Code_of_country
    eanloc        TEXT COLLATE NOCASE,         -- Eanloc
    telefon       TEXT COLLATE NOCASE,         -- Telephone
    telefon2      TEXT COLLATE NOCASE,         -- Telephone2
    fax           TEXT COLLATE NOCASE,         -- Fax
    mobil         TEXT COLLATE NOCASE,         -- Mobile_phone
    kortnamn      TEXT COLLATE NOCASE,         -- Short_name
    erref         TEXT COLLATE NOCASE,         -- Reference
    vref          TEXT COLLATE NOCASE,         -- Our_reference
    vkundnr       TEXT COLLATE NOCASE,         -- Our_customer_number
    epost         TEXT COLLATE NOCASE,         -- Email
    www           TEXT COLLATE NOCASE,         -- Www
    anteckn       TEXT,                        -- Notes
    sortbegr      TEXT COLLATE NOCASE,         -- Sort_order
    anm1          TEXT COLLATE NOCASE,         -- Remark1
    anm2          TEXT COLLATE NOCASE,         -- Remark2
    sprakkod      TEXT COLLATE NOCASE,         -- Code_of_language
    valutakod     TEXT COLLATE NOCASE,         -- Code_of_currency (code: lev.valutakod)
    inaktiv       BIT DEFAULT 0,               -- InActive
    ej_orgnrkontroll BIT DEFAULT 0,            -- Ignore_organisation_number_check
    resenh        TEXT COLLATE NOCASE,         -- Profit_centre
    projekt       TEXT COLLATE NOCASE,         -- Project
    kreditgrans   FLOAT,                       -- Credit_limit
    levsatt       TEXT COLLATE NOCASE,         -- Code_of_way_of_delivery
    levvillk      TEXT COLLATE NOCASE,         -- Code_of_terms_of_delivery
    betvillk      TEXT COLLATE NOCASE,         -- Code_of_terms_of_payment
    bankgiro      TEXT COLLATE NOCASE,         -- Bgiro
    plusgiro      TEXT COLLATE NOCASE,         -- Pgiro
    dokument      TEXT COLLATE NOCASE,         -- Document
    skuld         FLOAT,                       -- Debt
    senfktdat     DATETIME,                    -- Last_invoice_date
    ackoms_i_ar   FLOAT,                       -- Accumulate_turnover_this_year
    ackoms_fg_ar  FLOAT,                       -- Accumulate_turn_over_last_year
    timestamp     DATETIME                     -- Timestamp
);

-- Contacts (ADK Contact, sort CNT_BY_NUMBER). kontaktnr is given by AdkAdd when left unset.
CREATE TABLE kontakt (
    kontaktnr  INTEGER PRIMARY KEY,            -- Id
    namn       TEXT COLLATE NOCASE,            -- Name
    foretag    TEXT COLLATE NOCASE,            -- Company_name
    kundnr     TEXT COLLATE NOCASE,            -- Customer_number
    levnr      TEXT COLLATE NOCASE,            -- Supplier_number
    adress1    TEXT COLLATE NOCASE,            -- Mailing_address
    adress2    TEXT COLLATE NOCASE,            -- Mailing_address2
    postnr     TEXT COLLATE NOCASE,            -- Zip_code
    ort        TEXT COLLATE NOCASE,            -- City
    landkod    TEXT COLLATE NOCASE,            -- Code_of_country
    telefon    TEXT COLLATE NOCASE,            -- Telephone
    telefon2   TEXT COLLATE NOCASE,            -- Telephone2
    mobil      TEXT COLLATE NOCASE,            -- Mobile_phone
    epost      TEXT COLLATE NOCASE,            -- Email
    anteckn    TEXT,                           -- Notes
    sortbegr   TEXT COLLATE NOCASE,            -- Sort_order
    sign       TEXT COLLATE NOCASE,            -- Sign
    timestamp  DATETIME
);

-- Customer article numbers (ADK Customer_Article, sorts CARTICLE_CUSTOMER_ARTICLE_KEY_INDEX[_INS]).
CREATE TABLE kundart (
    kundnr     TEXT COLLATE NOCASE,            -- Customer_Number
    artnr      TEXT COLLATE NOCASE,            -- Article_Number
    kundartnr  TEXT COLLATE NOCASE,            -- Customer_Article_Number
    timestamp  DATETIME,
    PRIMARY KEY (kundnr, artnr)
);

-- Discount agreements (ADK DiscountAgreement, sort ADK_ORDER_ON_KOD_31).
CREATE TABLE rabavt (
    kod        TEXT COLLATE NOCASE PRIMARY KEY, -- Code
    text       TEXT COLLATE NOCASE,            -- Text
    prisl      TEXT COLLATE NOCASE,            -- Pricelist
    fktrabatt  FLOAT,                          -- Invoicediscount
    radrabatt  FLOAT,                          -- Rowdiscount (per cent)
    timestamp  DATETIME                        -- Timestamp
);

-- Discount agreement rows (ADK CustomerDiscountRow): a row is for an article (artnr) or an
-- article group (artgrp); the other one is ''. Sorts ..._CODE_ARTICLENUMBER (kod, artnr) and
-- ..._CODE_ARTICLEGROUP (kod, artgrp).
CREATE TABLE rabrad (
    kod        TEXT COLLATE NOCASE,            -- Code (→ rabavt.kod)
    artnr      TEXT COLLATE NOCASE DEFAULT '', -- ArticleNumber
    artgrp     TEXT COLLATE NOCASE DEFAULT '', -- ArticleGroup
    prisl      TEXT COLLATE NOCASE DEFAULT '', -- Pricelist
    radrabatt  FLOAT,                          -- Rowdiscount (per cent)
    timestamp  DATETIME,                       -- Timestamp
    PRIMARY KEY (kod, artnr, artgrp, prisl)
);

-- =====================================================================================
-- Accounting
-- =====================================================================================

-- Booking years (ADK BookingYear: Id, Start, End).
CREATE TABLE bokfar (
    aar_id   TEXT COLLATE NOCASE PRIMARY KEY,  -- Id
    startdat DATETIME,                         -- Start
    slutdat  DATETIME                          -- End
);

-- code: konto(aar_id, konto, resenh, projekt, subkonto, kvantinst, radinfo, ej_aktivt, ej_man)
-- in VoucherMediator. resenh/projekt/subkonto/kvantinst/radinfo hold 'A' (required),
-- 'E' (not allowed) or '' (optional) for voucher rows on the account.
CREATE TABLE konto (
    aar_id     TEXT COLLATE NOCASE,            -- Season_id
    konto      TEXT COLLATE NOCASE,            -- AccountCode
    text       TEXT COLLATE NOCASE,
    ej_aktivt  BIT DEFAULT 0,                  -- not Active
    ej_man     BIT DEFAULT 0,                  -- no manual booking
    resenh     TEXT COLLATE NOCASE,            -- Profit_centre_on_account
    projekt    TEXT COLLATE NOCASE,            -- Project_on_account
    subkonto   TEXT COLLATE NOCASE,            -- Sub_account
    kvantinst  TEXT COLLATE NOCASE,            -- Quantity_unit_on_account (quantity rule)
    kvantenh   TEXT COLLATE NOCASE,            -- the quantity's unit
    radinfo    TEXT COLLATE NOCASE,            -- Row_info_on_account
    momskod    INTEGER,
    PRIMARY KEY (aar_id, konto)
);

-- code: verserie(serie, aktiv): "where aktiv = 0" finds inactive series. ADK VerificateSeries.
CREATE TABLE verserie (
    serie  TEXT COLLATE NOCASE PRIMARY KEY,    -- VerSerie
    text   TEXT COLLATE NOCASE,                -- Name
    aktiv  BIT DEFAULT 1                       -- Active
);

-- code: ver(aar_id, ver_serie, ver_nr, tdatum). ADK Verification head; ver_nr is given by
-- AdkAdd (next in the year's series) when left unset.
CREATE TABLE ver (
    aar_id     TEXT COLLATE NOCASE,            -- Aar_id
    ver_serie  TEXT COLLATE NOCASE,            -- Ver_serie
    ver_nr     INTEGER,
    tdatum     DATETIME,                       -- Date1 (transaction date)
    info       TEXT COLLATE NOCASE,            -- Info
    regdatum   DATETIME,
    sign       TEXT COLLATE NOCASE,
    PRIMARY KEY (aar_id, ver_serie, ver_nr)
);

-- code: verrad(aar_id, ver_serie, ver_nr, definitiv, struken, datum, konto, belopp, kvant,
-- resenh, projekt, subkonto, info, ksign, kdatum) in VerificationController. belopp is in
-- hundredths (the code multiplies by 0.01). radnr is given by AdkAdd when left unset.
CREATE TABLE verrad (
    aar_id     TEXT COLLATE NOCASE,
    ver_serie  TEXT COLLATE NOCASE,
    ver_nr     INTEGER,
    radnr      INTEGER,
    datum      DATETIME,                       -- Date1
    konto      TEXT COLLATE NOCASE,            -- Account
    belopp     INTEGER,                        -- Amount × 100
    kvant      FLOAT,                          -- Quantity
    resenh     TEXT COLLATE NOCASE,            -- Profit_centre
    projekt    TEXT COLLATE NOCASE,            -- Project
    subkonto   TEXT COLLATE NOCASE,            -- Sub_account
    info       TEXT COLLATE NOCASE,            -- Info
    ksign      TEXT COLLATE NOCASE,            -- Ksign
    kdatum     DATETIME,                       -- Date2
    definitiv  BIT DEFAULT 1,
    struken    BIT DEFAULT 0,
    PRIMARY KEY (aar_id, ver_serie, ver_nr, radnr)
);

-- Projects (ProjectLookupModel: Code, Active).
CREATE TABLE projekt (
    kod    TEXT COLLATE NOCASE PRIMARY KEY,    -- Code
    text   TEXT COLLATE NOCASE,
    aktiv  BIT DEFAULT 1                       -- Active
);

-- Profit centres per booking year (ProfitCentreLM: Code, Year; looked up as code_year).
CREATE TABLE resenh (
    aar_id  TEXT COLLATE NOCASE,               -- Year
    kod     TEXT COLLATE NOCASE,               -- Code
    text    TEXT COLLATE NOCASE,
    PRIMARY KEY (aar_id, kod)
);

-- =====================================================================================
-- Documents: invoices, orders, agreements, manual deliveries. Document and row numbers left
-- unset (or 0) are given by AdkAdd; the maker's document classes add the head, then its rows.
-- =====================================================================================

-- code: doknr, erorder (ImportInvoiceMediator reads doknr per erorder). ADK Invoice head.
CREATE TABLE fakthuv (
    doknr         INTEGER PRIMARY KEY,         -- Document_number
    fakttyp       TEXT COLLATE NOCASE DEFAULT 'F', -- Type_of_invoice (F invoice, K credit)
    kundnr        TEXT COLLATE NOCASE,         -- Customer_number
    fktdat        DATETIME,                    -- InvoiceDate
    forfdat       DATETIME,                    -- due date
    levdat        DATETIME,                    -- DeliveryDate
    erorder       TEXT COLLATE NOCASE,         -- Customer_order_number
    erref         TEXT COLLATE NOCASE,         -- Customer_reference_name
    erref_nr      TEXT COLLATE NOCASE,         -- Customer_reference_number
    vref          TEXT COLLATE NOCASE,         -- Our_reference_name
    resenh        TEXT COLLATE NOCASE,         -- Profit_centre
    projekt       TEXT COLLATE NOCASE,         -- Project
    ej_klar       BIT DEFAULT 0,               -- Document_not_done
    utskriven     BIT DEFAULT 0,               -- Document_printed
    makulerad     BIT DEFAULT 0,               -- Document_cancelled
    levererad     BIT DEFAULT 0,               -- Order_delivered
    fsedel_utskr  BIT DEFAULT 0,               -- Order_delivery_note_printed
    adress1       TEXT COLLATE NOCASE,         -- Mailing_address1
    adress2       TEXT COLLATE NOCASE,         -- Mailing_address2
    postnr        TEXT COLLATE NOCASE,         -- Zipcode
    ort           TEXT COLLATE NOCASE,         -- City
    land          TEXT COLLATE NOCASE,         -- Country
    landkod       TEXT COLLATE NOCASE,         -- Code_of_country
    levnamn       TEXT COLLATE NOCASE,         -- Delivery_name
    levadress1    TEXT COLLATE NOCASE,         -- Delivery_mailing_address1
    levadress2    TEXT COLLATE NOCASE,         -- Delivery_mailing_address2
    levpostnr     TEXT COLLATE NOCASE,         -- Delivery_zipcode
    levort        TEXT COLLATE NOCASE,         -- Delivery_city
    levland       TEXT COLLATE NOCASE,         -- Delivery_country
    levlandkod    TEXT COLLATE NOCASE,         -- Delivery_code_of_country
    distrikt      TEXT COLLATE NOCASE,         -- District_code
    saljare       TEXT COLLATE NOCASE,         -- Seller_code
    valutakod     TEXT COLLATE NOCASE,         -- Currency_code
    sprakkod      TEXT COLLATE NOCASE,         -- Language_code
    valutakurs    FLOAT,                       -- Currency_rate
    valutaenhet   INTEGER,                     -- Currency_unit
    paminnelse    BIT DEFAULT 0,               -- Reminder
    kravavgift    BIT DEFAULT 0,               -- Demand_fee
    export        BIT DEFAULT 0,               -- Export
    inklmoms      BIT DEFAULT 0,               -- Including_vat
    ej_restorder  BIT DEFAULT 0,               -- Do_not_create_backorder
    prisl         TEXT COLLATE NOCASE,         -- List_of_price_code
    fktrabatt     FLOAT,                       -- Invoice_discount
    rabkod        TEXT COLLATE NOCASE,         -- Code_of_discount
    betvillk      TEXT COLLATE NOCASE,         -- Code_of_terms_of_payment
    levvillk      TEXT COLLATE NOCASE,         -- Code_of_terms_of_delivery
    levsatt       TEXT COLLATE NOCASE,         -- Code_of_way_of_delivery
    text1         TEXT COLLATE NOCASE,         -- Text1
    text2         TEXT COLLATE NOCASE,         -- Text2
    text3         TEXT COLLATE NOCASE,         -- Text3
    frakt         FLOAT,                       -- Cargo_amount
    expavgift     FLOAT,                       -- Dispatch_fee
    kundmomsnr    TEXT COLLATE NOCASE,         -- Customer_invoice_vat_number
    eu_kvartal    BIT DEFAULT 0,               -- Eu_account_for_quarterly
    eu_trepart    BIT DEFAULT 0,               -- Eu_third_part_trade
    extra_utskr   BIT DEFAULT 0,               -- Extra_document_printed
    lokal_anm     TEXT COLLATE NOCASE,         -- Local_remark
    eanloc        TEXT COLLATE NOCASE,         -- Eanloc
    leveanloc     TEXT COLLATE NOCASE,         -- Delivery_eanloc
    speditor      TEXT COLLATE NOCASE,         -- Dispatcher
    ocr           TEXT COLLATE NOCASE,         -- Ocr_number
    avtalnr       TEXT COLLATE NOCASE,         -- Contractnr
    elektref      TEXT COLLATE NOCASE,         -- Electronic_reference
    exklmoms      FLOAT,                       -- Excluding_of_vat
    timestamp     DATETIME
);

-- Invoice rows (ADK InvoiceRow).
CREATE TABLE faktrad (
    doknr      INTEGER,                        -- the head's Document_number
    radnr      INTEGER,
    radtyp     TEXT COLLATE NOCASE,            -- Type_of_row
    artnr      TEXT COLLATE NOCASE,            -- Article_number
    text       TEXT COLLATE NOCASE,            -- Text
    antal1     FLOAT,                          -- Quantity1
    antal2     FLOAT,                          -- Quantity2
    enhet      TEXT COLLATE NOCASE,            -- Unit
    apris      FLOAT,                          -- Price_each_current_currency
    belopp     FLOAT,                          -- Amount_current_currency
    rabatt     FLOAT,                          -- Discount
    rabbelopp  BIT DEFAULT 0,                  -- Amount_discount_flag
    momskod    INTEGER,                        -- Vat_code
    konto      TEXT COLLATE NOCASE,            -- Account_number
    resenh     TEXT COLLATE NOCASE,            -- Profit_centre
    projekt    TEXT COLLATE NOCASE,            -- Project
    levdat     DATETIME,                       -- Date2
    PRIMARY KEY (doknr, radnr)
);

-- Order heads (ADK Order): as fakthuv, with orddat and plock_utskr instead of fktdat/fakttyp.
CREATE TABLE orderhuv (
    doknr         INTEGER PRIMARY KEY,         -- Document_number
    kundnr        TEXT COLLATE NOCASE,         -- Customer_number
    orddat        DATETIME,                    -- OrderDate
    levdat        DATETIME,                    -- DeliveryDate
    erorder       TEXT COLLATE NOCASE,         -- Customer_order_number
    erref         TEXT COLLATE NOCASE,         -- Customer_reference_name
    erref_nr      TEXT COLLATE NOCASE,         -- Customer_reference_number
    vref          TEXT COLLATE NOCASE,         -- Our_reference_name
    resenh        TEXT COLLATE NOCASE,         -- Profit_centre
    projekt       TEXT COLLATE NOCASE,         -- Project
    ej_klar       BIT DEFAULT 0,               -- Document_not_done
    utskriven     BIT DEFAULT 0,               -- Document_printed
    makulerad     BIT DEFAULT 0,               -- Document_cancelled
    levererad     BIT DEFAULT 0,               -- Order_delivered
    plock_utskr   BIT DEFAULT 0,               -- Order_pick_printed
    fsedel_utskr  BIT DEFAULT 0,               -- Order_delivery_note_printed
    adress1       TEXT COLLATE NOCASE,         -- Mailing_address1
    adress2       TEXT COLLATE NOCASE,         -- Mailing_address2
    postnr        TEXT COLLATE NOCASE,         -- Zipcode
    ort           TEXT COLLATE NOCASE,         -- City
    land          TEXT COLLATE NOCASE,         -- Country
    landkod       TEXT COLLATE NOCASE,         -- Code_of_country
    levnamn       TEXT COLLATE NOCASE,         -- Delivery_name
    levadress1    TEXT COLLATE NOCASE,         -- Delivery_mailing_address1
    levadress2    TEXT COLLATE NOCASE,         -- Delivery_mailing_address2
    levpostnr     TEXT COLLATE NOCASE,         -- Delivery_zipcode
    levort        TEXT COLLATE NOCASE,         -- Delivery_city
    levland       TEXT COLLATE NOCASE,         -- Delivery_country
    levlandkod    TEXT COLLATE NOCASE,         -- Delivery_code_of_country
    distrikt      TEXT COLLATE NOCASE,         -- District_code
    saljare       TEXT COLLATE NOCASE,         -- Seller_code
    valutakod     TEXT COLLATE NOCASE,         -- Currency_code
    sprakkod      TEXT COLLATE NOCASE,         -- Language_code
    valutakurs    FLOAT,                       -- Currency_rate
    valutaenhet   INTEGER,                     -- Currency_unit
    paminnelse    BIT DEFAULT 0,               -- Reminder
    kravavgift    BIT DEFAULT 0,               -- Demand_fee
    export        BIT DEFAULT 0,               -- Export
    inklmoms      BIT DEFAULT 0,               -- Including_vat
    ej_restorder  BIT DEFAULT 0,               -- Do_not_create_backorder
    prisl         TEXT COLLATE NOCASE,         -- List_of_price_code
    fktrabatt     FLOAT,                       -- Invoice_discount
    rabkod        TEXT COLLATE NOCASE,         -- Code_of_discount
    betvillk      TEXT COLLATE NOCASE,         -- Code_of_terms_of_payment
    levvillk      TEXT COLLATE NOCASE,         -- Code_of_terms_of_delivery
    levsatt       TEXT COLLATE NOCASE,         -- Code_of_way_of_delivery
    text1         TEXT COLLATE NOCASE,         -- Text1
    text2         TEXT COLLATE NOCASE,         -- Text2
    text3         TEXT COLLATE NOCASE,         -- Text3
    frakt         FLOAT,                       -- Cargo_amount
    expavgift     FLOAT,                       -- Dispatch_fee
    kundmomsnr    TEXT COLLATE NOCASE,         -- Customer_invoice_vat_number
    eu_kvartal    BIT DEFAULT 0,               -- Eu_account_for_quarterly
    eu_trepart    BIT DEFAULT 0,               -- Eu_third_part_trade
    extra_utskr   BIT DEFAULT 0,               -- Extra_document_printed
    lokal_anm     TEXT COLLATE NOCASE,         -- Local_remark
    eanloc        TEXT COLLATE NOCASE,         -- Eanloc
    leveanloc     TEXT COLLATE NOCASE,         -- Delivery_eanloc
    speditor      TEXT COLLATE NOCASE,         -- Dispatcher
    ocr           TEXT COLLATE NOCASE,         -- Ocr_number
    avtalnr       TEXT COLLATE NOCASE,         -- Contractnr
    elektref      TEXT COLLATE NOCASE,         -- Electronic_reference
    exklmoms      FLOAT,                       -- Excluding_of_vat
    timestamp     DATETIME
);

-- Order rows (ADK OrderRow): as faktrad.
CREATE TABLE orderrad (
    doknr      INTEGER,
    radnr      INTEGER,
    radtyp     TEXT COLLATE NOCASE,            -- Type_of_row
    artnr      TEXT COLLATE NOCASE,            -- Article_number
    text       TEXT COLLATE NOCASE,            -- Text
    antal1     FLOAT,                          -- Quantity1
    antal2     FLOAT,                          -- Quantity2
    enhet      TEXT COLLATE NOCASE,            -- Unit
    apris      FLOAT,                          -- Price_each_current_currency
    belopp     FLOAT,                          -- Amount_current_currency
    rabatt     FLOAT,                          -- Discount
    rabbelopp  BIT DEFAULT 0,                  -- Amount_discount_flag
    momskod    INTEGER,                        -- Vat_code
    konto      TEXT COLLATE NOCASE,            -- Account_number
    resenh     TEXT COLLATE NOCASE,            -- Profit_centre
    projekt    TEXT COLLATE NOCASE,            -- Project
    levdat     DATETIME,                       -- Date2
    PRIMARY KEY (doknr, radnr)
);

-- Agreements (ADK Agreement; the import only updates them, matched on the number).
CREATE TABLE avtal (
    doknr      INTEGER PRIMARY KEY,            -- the agreement number (MatchOnKeyField)
    kundnr     TEXT COLLATE NOCASE,            -- Customer_number
    text       TEXT COLLATE NOCASE,
    startdat   DATETIME,
    slutdat    DATETIME,
    vref       TEXT COLLATE NOCASE,            -- Our_reference_name
    resenh     TEXT COLLATE NOCASE,            -- Profit_centre
    projekt    TEXT COLLATE NOCASE,            -- Project_code
    timestamp  DATETIME
);

-- Agreement rows; momskod is text here because the project's Agreement row Vat_code is a string.
CREATE TABLE avtalrad (
    doknr      INTEGER,
    radnr      INTEGER,                        -- Rownumber
    radtyp     TEXT COLLATE NOCASE,            -- Type_of_row
    artnr      TEXT COLLATE NOCASE,            -- Article_number
    text       TEXT COLLATE NOCASE,            -- Text
    antal1     FLOAT,                          -- Quantity1
    enhet      TEXT COLLATE NOCASE,            -- Unit
    apris      FLOAT,                          -- Price_each_current_currency
    rabatt     FLOAT,                          -- Discount
    rabbelopp  BIT DEFAULT 0,                  -- Amount_discount_flag
    momskod    TEXT COLLATE NOCASE,            -- Vat_code
    konto      TEXT COLLATE NOCASE,            -- Account_number
    resenh     TEXT COLLATE NOCASE,            -- Profit_centre
    projekt    TEXT COLLATE NOCASE,            -- Project
    PRIMARY KEY (doknr, radnr)
);

-- Manual deliveries in (ADK ManualDeliveryIn). AdkAdd gives doknr (Document_number), datum =
-- today when unset, refuses a missing or non-stock article, and adds antal to art.ilager.
CREATE TABLE maninlev (
    doknr    INTEGER PRIMARY KEY,              -- Document_number
    datum    DATETIME,                         -- Date
    artnr    TEXT COLLATE NOCASE,              -- Article_number
    antal    FLOAT,                            -- Quantity (positive)
    text     TEXT COLLATE NOCASE,              -- Text
    projekt  TEXT COLLATE NOCASE,              -- Project
    resenh   TEXT COLLATE NOCASE,              -- Profit_centre
    konto    TEXT COLLATE NOCASE,              -- Account
    apris    FLOAT,                            -- PriceEach
    frakt    FLOAT                             -- Cargo_each
);

-- Manual deliveries out (ADK ManualDeliveryOut). As maninlev; AdkAdd subtracts antal from art.ilager.
CREATE TABLE manutlev (
    doknr    INTEGER PRIMARY KEY,              -- Document_number
    datum    DATETIME,                         -- Date
    artnr    TEXT COLLATE NOCASE,              -- Article_number
    antal    FLOAT,                            -- Quantity (positive)
    text     TEXT COLLATE NOCASE,              -- Text
    projekt  TEXT COLLATE NOCASE,              -- Project
    resenh   TEXT COLLATE NOCASE,              -- Profit_centre
    konto    TEXT COLLATE NOCASE               -- Account
);

-- =====================================================================================
-- Default rows: Visma always has its parameter records. A new company changes them with UPDATE.
-- =====================================================================================

INSERT INTO prm (id, namn) VALUES (1, 'Nytt företag');
INSERT INTO prm2 (id, moms1, moms2, moms3, moms4) VALUES (1, 25, 12, 6, 0);


-- =====================================================================================
-- ExcelPad
-- =====================================================================================

-- ADK's Article holds the article's notes (Notes) as a field; the company database keeps them in
-- artnote, where the project's SQL reads them. The triggers keep art.anteckn and artnote.txt equal.
ALTER TABLE art ADD COLUMN anteckn TEXT;   -- Notes (= artnote.txt)
CREATE TRIGGER art_anteckn_ins AFTER INSERT ON art WHEN new.anteckn IS NOT NULL BEGIN
    INSERT OR REPLACE INTO artnote (artnr, txt) VALUES (new.artnr, new.anteckn);
END;
CREATE TRIGGER art_anteckn_upd AFTER UPDATE OF anteckn ON art WHEN new.anteckn IS NOT old.anteckn BEGIN
    INSERT OR REPLACE INTO artnote (artnr, txt) VALUES (new.artnr, new.anteckn);
END;
CREATE TRIGGER artnote_ins AFTER INSERT ON artnote BEGIN
    UPDATE art SET anteckn = new.txt WHERE artnr = new.artnr AND anteckn IS NOT new.txt;
END;
CREATE TRIGGER artnote_upd AFTER UPDATE OF txt ON artnote BEGIN
    UPDATE art SET anteckn = new.txt WHERE artnr = new.artnr AND anteckn IS NOT new.txt;
END;

-- The variant of Visma Administration: 200, 500, 1000, 2000, or 0 for Förening (AdkUtils.GetVariant).
ALTER TABLE prm ADD COLUMN variant INTEGER DEFAULT 2000;
