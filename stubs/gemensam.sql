-- Stand-in schema for Visma Administration's common-files database <CommonFiles>/gemensam.db.
-- ("Gemensamma filer"). The project's code
-- only browses it (SQLPad's connection "<Admin - Gemensamma filer>": tables and columns); no
-- statement names a table in it. One table of the companies Visma Administration knows:
CREATE TABLE foretag (
    sokvag  TEXT COLLATE NOCASE PRIMARY KEY,   -- the company folder (CompanyPath)
    namn    TEXT COLLATE NOCASE                -- the company name
);
