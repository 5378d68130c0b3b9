/*
 * Turns a lookup of which imported keys already exist into a per-registry table that says what the
 * import should do with each key. The table is built lazily, and only once, on the first Get, Has
 * or Update call. Missing keys go through one rule per registry and existing keys through another,
 * and most of those rules come from the global settings. Get and the Has overloads query the
 * table, Update overwrites entries for given items, and GenerateResultsFromCancel reports each key
 * marked CANCEL_ALL. All of these share the table in Actions, so changes made by Update are seen
 * by later queries.
 */
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Helpers
{
    public class ImportActionsHelper
    {
        /// <summary>
        /// Maps registry to key to action. It stays null until BuildActions runs and is never
        /// rebuilt after that, so a later change to Exists is not picked up.
        /// </summary>
        public Dictionary<E.ExcelPadRegistrys, Dictionary<string, E.ExcelPadAddUpdateAction>> Actions { get; private set; }
        /// <summary>
        /// Existence-check results the table is built from. If Items is null, the table holds only
        /// the preset empty registry maps.
        /// </summary>
        public ExistsVismaModel Exists { get; set; }

        public ImportActionsHelper(ExistsVismaModel e)
        {
            Exists = e;
        }

        /// <summary>
        /// Get all keyes for speceific action/registry
        /// </summary>
        /// <param name="r"></param>
        /// <param name="a"></param>
        /// <returns></returns>
        public HashSet<string> Get(E.ExcelPadRegistrys r, E.ExcelPadAddUpdateAction a)
        {
            // Builds the table if needed, then gathers the keys of registry r whose action is a. A
            // registry with no matching entries yields an empty set, not null.
            BuildActions();
            // Keys are upper-cased before they go into the set, so keys that differ only in case
            // collapse to one entry. The set ignores case, so a key is found whatever its case.
            return new HashSet<string>(Actions.Where(x => x.Key == r).SelectMany(x => x.Value).Where(x => x.Value == a).Select(x => x.Key.ToUpper()).Distinct().ToArray(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Check if action combination exists
        /// </summary>
        /// <param name="r"></param>
        /// <param name="a"></param>
        /// <returns></returns>
        public bool Has(E.ExcelPadRegistrys r, E.ExcelPadAddUpdateAction a)
        {
            BuildActions();
            // The Where on a dictionary key matches at most one registry. The result is true when
            // any key in registry r has action a, and false when that registry has no entries.
            return Actions.Where(x => x.Key == r).SelectMany(x => x.Value).Any(x => x.Value == a);
        }

        /// <summary>
        /// Check if action combination with a specific key exists
        /// </summary>
        /// <param name="r"></param>
        /// <param name="a"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Has(E.ExcelPadRegistrys r, E.ExcelPadAddUpdateAction a, string key)
        {
            BuildActions();
            // Both sides are upper-cased, so this matches regardless of case, unlike direct
            // lookups in the table, which are case-sensitive. key must be non-null because ToUpper
            // is called on it.
            return Actions.Where(x => x.Key == r).SelectMany(x => x.Value).Any(x => x.Value == a && x.Key.ToUpper() == key.ToUpper());
        }

        /// <summary>
        /// Check if action combination exists
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public bool Has(E.ExcelPadAddUpdateAction a)
        {
            BuildActions();
            // Looks across every registry and is true if any key anywhere has action a.
            return Actions.SelectMany(x => x.Value).Any(x => x.Value == a);
        }

        /// <summary>
        /// Returns null rather than an empty sequence when Items is null. BuildActions turns that
        /// null into an empty sequence.
        /// </summary>
        private IEnumerable<ExistsVismaModelItem> GetExists()
        {
            if (Exists.Items == null)
                return null;
            return Exists.Items.Where(x => x.ExistenceType == E.ExistenceType.EXISTS);
        }

        /// <summary>
        /// Same null behaviour as GetExists, but keeps the items reported as missing.
        /// </summary>
        private IEnumerable<ExistsVismaModelItem> GetDoesNotExist()
        {
            if (Exists.Items == null)
                return null;
            return Exists.Items.Where(x => x.ExistenceType == E.ExistenceType.DOES_NOT_EXIST);
        }

        /// <summary>
        /// Build action dictionaries
        /// </summary>
        private void BuildActions()
        {
            // Every query and Update calls this method, so only the first call fills the table.
            if (Actions != null)
                return;

            // Invoice and invoice row rules are fixed rather than read from settings. A missing
            // invoice is created, an existing one is left alone, and a missing invoice row cancels
            // the whole import.
            Dictionary<E.ExcelPadRegistrys, E.ExcelPadIfNotExistsRules> DNE = new Dictionary<E.ExcelPadRegistrys, E.ExcelPadIfNotExistsRules>()
            {
                { E.ExcelPadRegistrys.ARTICLE, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsArticle },
                { E.ExcelPadRegistrys.BOOK_KEEPING_AC, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsAccount },
                { E.ExcelPadRegistrys.COUNTRY, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsCountry },
                { E.ExcelPadRegistrys.ARTICLE_GROUP, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsArticleGroup },
                { E.ExcelPadRegistrys.UNIT, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsUnit },
                { E.ExcelPadRegistrys.PRICE_LIST, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsPricelist },
                { E.ExcelPadRegistrys.SUPPLIER, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsSupplier },
                { E.ExcelPadRegistrys.SUPPLIER_ARTICLE, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsArticleNames },
                { E.ExcelPadRegistrys.SUPPLIER_DISCOUNT, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsDiscount },
                { E.ExcelPadRegistrys.INVOICE, E.ExcelPadIfNotExistsRules.AUTO_CREATE },
                { E.ExcelPadRegistrys.INVOICE_ROW, E.ExcelPadIfNotExistsRules.CANCEL },
                { E.ExcelPadRegistrys.INVOICE_ROW_STATIC, E.ExcelPadIfNotExistsRules.CANCEL },
                { E.ExcelPadRegistrys.CUSTOMER, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsCustomer },
                { E.ExcelPadRegistrys.CUSTOMER_SUPPLIER, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsSupplier },
                { E.ExcelPadRegistrys.CONTACT, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsContact },
                { E.ExcelPadRegistrys.CUSTOMER_ARTICLE, (E.ExcelPadIfNotExistsRules)Globals.Instance.Settings.RulesNotExistsCustomerArticle }
            };

            // Rule for keys that already exist, per registry. Setting values are cast straight to
            // the enum, so a value that is not IGNORE, CANCEL or UPDATE_AS_FULL gives the key no
            // entry in the switch below.
            Dictionary<E.ExcelPadRegistrys, E.ExcelPadIfExistsRules> EX = new Dictionary<E.ExcelPadRegistrys, E.ExcelPadIfExistsRules>()
            {
                { E.ExcelPadRegistrys.ARTICLE, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsArticle },
                { E.ExcelPadRegistrys.BOOK_KEEPING_AC, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsAccount },
                { E.ExcelPadRegistrys.COUNTRY, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsCountry },
                { E.ExcelPadRegistrys.ARTICLE_GROUP, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsArticleGroup },
                { E.ExcelPadRegistrys.UNIT, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsUnit },
                { E.ExcelPadRegistrys.PRICE_LIST, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsPricelist },
                { E.ExcelPadRegistrys.SUPPLIER, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsSupplier },
                { E.ExcelPadRegistrys.SUPPLIER_ARTICLE, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsArticleNames },
                { E.ExcelPadRegistrys.SUPPLIER_DISCOUNT, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsDiscount },
                { E.ExcelPadRegistrys.INVOICE, E.ExcelPadIfExistsRules.IGNORE },
                { E.ExcelPadRegistrys.INVOICE_ROW, E.ExcelPadIfExistsRules.UPDATE_AS_FULL },
                { E.ExcelPadRegistrys.INVOICE_ROW_STATIC, E.ExcelPadIfExistsRules.UPDATE_AS_FULL },
                { E.ExcelPadRegistrys.CUSTOMER, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsCustomer },
                { E.ExcelPadRegistrys.CUSTOMER_SUPPLIER, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsSupplier },
                { E.ExcelPadRegistrys.CONTACT, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsContact },
                { E.ExcelPadRegistrys.CUSTOMER_ARTICLE, (E.ExcelPadIfExistsRules)Globals.Instance.Settings.RulesExistsCustomerArticle }
            };

            // Starts each listed registry with an empty map, so a query on it returns nothing
            // instead of failing. PROJECT_ACCOUNTING_DEP has no rule in DNE or EX, so its map is
            // filled only through Update.
            Actions = new Dictionary<E.ExcelPadRegistrys, Dictionary<string, E.ExcelPadAddUpdateAction>>()
            {
                { E.ExcelPadRegistrys.ARTICLE, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.BOOK_KEEPING_AC, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.PROJECT_ACCOUNTING_DEP, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.COUNTRY, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.ARTICLE_GROUP, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.UNIT, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.PRICE_LIST, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.SUPPLIER, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.SUPPLIER_ARTICLE, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.SUPPLIER_DISCOUNT, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.INVOICE, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.INVOICE_ROW,  new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.INVOICE_ROW_STATIC, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.CUSTOMER, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.CUSTOMER_SUPPLIER, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.CONTACT, new Dictionary<string, E.ExcelPadAddUpdateAction>() },
                { E.ExcelPadRegistrys.CUSTOMER_ARTICLE, new Dictionary<string, E.ExcelPadAddUpdateAction>() }
            };

            // Missing keys are placed before existing ones. If one registry reports a key as both
            // missing and existing, the missing rule wins and the existing entry is only logged as
            // a duplicate.
            foreach (var item in GetDoesNotExist() ?? Enumerable.Empty<ExistsVismaModelItem>())
            {
                // Items whose registry has no not-exists rule are skipped and get no entry.
                if (DNE.TryGetValue(item.Registry, out E.ExcelPadIfNotExistsRules action))
                {
                    if (!Actions.TryGetValue(item.Registry, out Dictionary<string, E.ExcelPadAddUpdateAction> actionsReg))
                    {
                        actionsReg = new Dictionary<string, E.ExcelPadAddUpdateAction>();
                        Actions.Add(item.Registry, actionsReg);
                    }

                    // The map uses the default string comparer, so keys that differ only in case
                    // become separate entries here.
                    if (!actionsReg.ContainsKey(item.Key))
                    {
                        // SKIP gives NO_ACTION_PERFORMED, CANCEL gives CANCEL_ALL and AUTO_CREATE
                        // gives ADD. For example, with RulesNotExistsArticle set to AUTO_CREATE, a
                        // missing article key gets ADD, and a missing invoice row gets CANCEL_ALL
                        // whatever the settings are. Any other rule value adds nothing.
                        switch (action)
                        {
                            case E.ExcelPadIfNotExistsRules.SKIP:
                                actionsReg.Add(item.Key, E.ExcelPadAddUpdateAction.NO_ACTION_PERFORMED);
                                break;
                            case E.ExcelPadIfNotExistsRules.CANCEL:
                                actionsReg.Add(item.Key, E.ExcelPadAddUpdateAction.CANCEL_ALL);
                                break;
                            case E.ExcelPadIfNotExistsRules.AUTO_CREATE:
                                actionsReg.Add(item.Key, E.ExcelPadAddUpdateAction.ADD);
                                break;
                        }
                    }
                    else
                    {
                        // The first entry for a key is kept, and repeats are only logged at debug
                        // level.
                        LogController.Instance.ItemDebug("Duplicate key " + item.Key + " in registry " + EnumHelper.GetDescription(item.Registry));
                    }
                }
            }

            // Same pattern for existing keys, run after all missing keys are placed, so a key
            // already set from the missing list is not touched.
            foreach (var item in GetExists() ?? Enumerable.Empty<ExistsVismaModelItem>())
            {
                if (EX.TryGetValue(item.Registry, out E.ExcelPadIfExistsRules action))
                {
                    if (!Actions.TryGetValue(item.Registry, out Dictionary<string, E.ExcelPadAddUpdateAction> actionsReg))
                    {
                        actionsReg = new Dictionary<string, E.ExcelPadAddUpdateAction>();
                        Actions.Add(item.Registry, actionsReg);
                    }

                    if (!actionsReg.ContainsKey(item.Key))
                    {
                        switch (action)
                        {
                            // IGNORE maps to UPDATE_ARTICLE for every registry, including
                            // invoices, whose exists rule is fixed at IGNORE.
                            case E.ExcelPadIfExistsRules.IGNORE:
                                actionsReg.Add(item.Key, E.ExcelPadAddUpdateAction.UPDATE_ARTICLE);
                                break;
                            case E.ExcelPadIfExistsRules.CANCEL:
                                actionsReg.Add(item.Key, E.ExcelPadAddUpdateAction.CANCEL_ALL);
                                break;
                            case E.ExcelPadIfExistsRules.UPDATE_AS_FULL:
                                // UPDATE_AS_FULL yields an ADD entry for articles, price lists
                                // and invoices, whose saves add or update. Every other registry
                                // gets UPDATE, the action its save updates by.
                                if (item.Registry == E.ExcelPadRegistrys.ARTICLE || item.Registry == E.ExcelPadRegistrys.PRICE_LIST || item.Registry == E.ExcelPadRegistrys.INVOICE)
                                    actionsReg.Add(item.Key, E.ExcelPadAddUpdateAction.ADD);
                                else
                                    actionsReg.Add(item.Key, E.ExcelPadAddUpdateAction.UPDATE);
                                break;
                        }
                    }
                    else
                    {
                        LogController.Instance.ItemDebug("Duplicate key " + item.Key + " in registry " + EnumHelper.GetDescription(item.Registry));
                    }
                }
            }
        }

        /// <summary>
        /// Reads Actions directly without calling BuildActions, so a query or Update must run
        /// first. Yields one result item, plus a matching debug log line, for each key whose action
        /// is CANCEL_ALL, in table order. For example, two invoice-row keys set to CANCEL_ALL give
        /// two items, each carrying the INVOICE_ROW registry and its own key.
        /// </summary>
        internal IEnumerable<SaveToVismaResultsModelItem> GenerateResultsFromCancel()
        {
            // Flattens the table into registry and key pairs. The registry is kept so each result
            // names where its cancelling key came from, and the action and registry texts come
            // from the enum descriptions.
            var actionItems = Actions.SelectMany(x => x.Value, (x, y) => new { x, y })
                .Where(a => a.y.Value == E.ExcelPadAddUpdateAction.CANCEL_ALL)
                .Select(a => new { Registry = a.x.Key, Action = EnumHelper.GetDescription(a.y.Value), RegistryDisplay = EnumHelper.GetDescription(a.x.Key), a.y.Key });

            var list = new List<SaveToVismaResultsModelItem>();

            foreach (var item in actionItems)
            {
                list.Add(new SaveToVismaResultsModelItem($"Matchande avbrytsregel hittades för: {item.Action} och register {item.RegistryDisplay}.", E.MessageType.ACTION, item.Registry, E.ExcelPadAddUpdateAction.CANCEL_ALL, item.Key));
                LogController.Instance.ItemDebug($"Matchande avbrytsregel hittades för: {item.Action} och register {item.RegistryDisplay}.");
            }

            return list;
        }

        /// <summary>
        /// Forces action onto the given items, replacing any action the rules produced and adding
        /// keys the table did not have. Null or empty input returns before the table is built.
        /// </summary>
        internal void Update(ExistsVismaModelItem[] exists, E.ExcelPadAddUpdateAction action)
        {
            if (exists == null || exists.Length == 0)
                return;

            IEnumerable<IGrouping<E.ExcelPadRegistrys, ExistsVismaModelItem>> _model = exists.GroupBy(x => x.Registry);

            // Building here, before any write, means the rule-based entries exist first and are
            // then overwritten, not the other way round.
            BuildActions();

            foreach (var registry in _model)
            {
                // A registry with no map in the table is skipped silently. The preset list covers
                // every registry in the rule maps plus PROJECT_ACCOUNTING_DEP.
                if (Actions.TryGetValue(registry.Key, out Dictionary<string, E.ExcelPadAddUpdateAction> regActions))
                {
                    foreach (var obj in registry)
                    {
                        // Keys match case-sensitively, so a key that differs only in case from an
                        // existing entry becomes a second entry. Repeated keys in exists all end
                        // up with the same action.
                        if (regActions.TryGetValue(obj.Key, out _))
                            regActions[obj.Key] = action;
                        else
                            regActions.Add(obj.Key, action);
                    }
                }
            }
        }
    }
}
