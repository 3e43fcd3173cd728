/*
 * Builds the shell's main menu in one pass. InsertMenuItems asks the shell navigator to add
 * top-level menus to the menu region and then fills each one with entries. Most entries come from
 * the menu items creator, which takes a header, an optional description and shortcut, a numeric
 * native command id and a visibility condition. The product line, read from the licence resolved
 * out of the Unity container at call time, decides which company, file and administration entries
 * are added at all; the visibility conditions passed to the creator cover the remaining cases. A
 * submenu is registered by passing a name as the third argument, and later calls add children
 * under that name, so a parent's call must stay ahead of its children's. A few help entries skip
 * the creator and carry DelegateCommands bound to private handlers that open web pages or call the
 * remote assistance provider when clicked.
 */
using System;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Business.Interfaces.RemoteAssist;
using Sage.PL.Common.Controls.Providers.Interfaces.Modules;
using Sage.PL.Forte.HM.Module;
using Sage.PL.Handel.Interfaces.Providers;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using Lorvomex.HMF.ManagedExtensions.Interfaces.MenuItems;
using System.Configuration;
using System.Diagnostics;
using System.Linq;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    /// <summary>
    /// <c>MenuItemsAdder</c> class is used for enriching/creating application menu.
    /// </summary>
    public class MenuItemsAdder : Interfaces.IMenuItemsAdder
    {
        /// <summary>
        /// Receives every menu item built here. Each AddMenuItem call targets either the top-level
        /// menu region or a submenu name registered by an earlier three-argument call.
        /// </summary>
        private readonly IShellNavigator _shellNavigator;
        /// <summary>
        /// Factory that turns a header, description, shortcut, command id and visibility condition
        /// into MenuItem instances. A few top-level headers and the first help entries are built
        /// directly with object initializers instead.
        /// </summary>
        private readonly Interfaces.IMenuItemsCreator _menuItemsCreator;
        /// <summary>
        /// Used as a service locator. The licence and the remote assistance provider are resolved
        /// from it only when needed, not in the constructor, so a missing registration shows up
        /// only when those paths run.
        /// </summary>
        private readonly IUnityContainer _container;

        private IHMFCardIndexFeaturesSwitch _cardHMFIndexFeaturesSwitch;

        #region Constructor(s)

        /// <summary>
        /// Instantiates new <c>MenuItemsAdder</c> class 
        /// </summary>
        /// <param name="shellNavigator">
        /// <see cref="IShellNavigator"/> instance 
        /// </param>
        /// <param name="menuItemsCreator">
        /// <see cref="Interfaces.IMenuItemsCreator"/> instance 
        /// </param>
        public MenuItemsAdder(IShellNavigator shellNavigator,
                              Interfaces.IMenuItemsCreator menuItemsCreator,
                              IUnityContainer container)
        {
            // None of the arguments is checked. A null navigator, creator or container fails only
            // later, on first use in InsertMenuItems or in a click handler.
            _shellNavigator = shellNavigator;
            _menuItemsCreator = menuItemsCreator;
            _container = container;
        }
        #endregion
        /// <summary>
        /// Resolves the licence again on every call and compares its ModuleLicenceCode with the
        /// enum member's name, using ordinal, case-sensitive string inequality. Example: the code
        /// "TradeAssistant" gives TradeAssistant; "Office", "tradeassistant", any other text or a
        /// null code gives Office. Only a null licence object throws, since its property is read
        /// directly.
        /// </summary>
        private ModuleProductLine GetProductLineVersion()
        {
            IModuleLicenceProperties licence = _container.Resolve<IModuleLicenceProperties>();

            if (licence.ModuleLicenceCode != ModuleProductLine.TradeAssistant.ToString())
                return ModuleProductLine.Office;
            else
                return ModuleProductLine.TradeAssistant;
        }
        /// <summary>
        /// Runs on each click of its help entry, not while the menu is built, so the provider is
        /// resolved fresh every time. A missing registration makes Unity throw at click time.
        /// </summary>
        private void OpenRemoteAssistant()
        {
            var remoteAssistProvider = _container.Resolve<IRemoteAssistProvider>();
            remoteAssistProvider.OpenRemoteAssistant();
        }

        /// <summary>
        /// Returns false only for TradeAssistant. It calls GetProductLineVersion on its own, so the
        /// licence is resolved a second time during InsertMenuItems. For Office the Zlecenia block
        /// below is added; for TradeAssistant it is left out.
        /// </summary>
        private bool CanShowOrdersFromProd()
        {
            if (GetProductLineVersion() == ModuleProductLine.TradeAssistant) return false;          
            return true;
        }

        /// <summary>
        /// Passes a fixed web address to Process.Start. Any exception it raises is not caught here
        /// and reaches whoever executes the DelegateCommand bound to this handler.
        /// </summary>
        private void RunCustomerVoice()
        {
            Process.Start("https://feedback.example/hc/pl/community/topics");
        }
        /// <summary>
        /// Same pattern as RunCustomerVoice, with a different fixed address; its menu entry is the
        /// first one added to the help menu.
        /// </summary>
        private void RunHelpCenter()
        {
            Process.Start("https://support.example/hc/pl");
        }

        /// <summary>
        /// Same pattern as the other web handlers; exceptions from Process.Start propagate to the
        /// command's caller.
        /// </summary>
        private void RunLorvomexAcademy()
        {
            Process.Start("https://academy.example");
        }

        #region IMenuItemsAdder members
        /// <summary>
        /// Method registers menu items in application menu
        /// </summary>
        public void InsertMenuItems()
        {
            // Computed once. It drives both company-menu branches and the whole administration
            // menu, so those three places always agree within a single call.
            ModuleProductLine productLineVersion = GetProductLineVersion();
            // Despite its name, this flag does not look at company state. It is true only for
            // TradeAssistant. True adds the backup entries and the administration menu; false adds
            // the company-menu password change instead.
            bool CanBeVisibleOnlyWhenCompanyOpened = productLineVersion.Equals(ModuleProductLine.TradeAssistant);            

            #region Company

            // Registers the help top-level entry first, under the literal name "MenuHelp" with Tag
            // 9m. Its children are added near the end of the method. Because it is built directly
            // rather than by the creator, no visibility condition is attached to it here.
            _shellNavigator.AddMenuItem(RegionNames.MenuRegion,
                new MenuItem()
                {
                    Header = "Pomo_c",
                    Tag = 9m
                },
                "MenuHelp");


            // Built directly, like the help header, with Tag -2m. In a WPF Header string, the
            // underscore marks the following letter as the access key.
            _shellNavigator.AddMenuItem(RegionNames.MenuRegion,
                new MenuItem()
                {
                    Header = "_Firma",
                    Tag = -2m
                },
                MenuNames.MenuCompany);

            // The only company entry tied to WhenCompanyClosed; almost everything else in this
            // menu uses WhenCompanyOpened. The number is the native command id, passed to the
            // creator unchanged.
            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("_Otwórz...", 58001, MenuItemVisibilityCondition.WhenCompanyClosed));

            // Uses the overload that also takes a description string, placed between the header
            // and the command id.
            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("Zmi_eń użytkownika", "Zmiana aktualnego użytkownika programu", 32781, MenuItemVisibilityCondition.WhenCompanyOpened));

            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("Zmi_ana firmy", "Zmiana firmy", 32782, MenuItemVisibilityCondition.WhenCompanyOpened));


            // Added only for the Office line. TradeAssistant gets its password change from the
            // administration menu instead, so each line gets one such entry, not both.
            if (!CanBeVisibleOnlyWhenCompanyOpened)
            {
                _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("_Zmiana hasła", 59303, MenuItemVisibilityCondition.WhenCompanyOpened));
            }

            // Items with header "-" are placed between groups here. Each one gets a visibility
            // condition just like a normal entry.
            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened));

            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("Ustawienia użytkownika", 62876, MenuItemVisibilityCondition.WhenCompanyOpened));

            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                            _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened));

            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("I_mport danych...", 10012, MenuItemVisibilityCondition.WhenCompanyOpened));
            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                         _menuItemsCreator.CreateNativeCommandMenuItem("Import operacji bankowych...", 10025, MenuItemVisibilityCondition.WhenCompanyOpened));


            #region Odbierz z repozytorium
            // The third argument registers MenuRepo as a submenu name; the next two calls add
            // children under it. The parent uses WhenCompanyOpened, while its children use Always.
            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateMenuItem("Odbierz z Repozytorium", MenuItemVisibilityCondition.WhenCompanyOpened), MenuNames.MenuRepo);

            _shellNavigator.AddMenuItem(MenuNames.MenuRepo,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Dokumenty zakupu", 10034, MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuRepo,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Zamówienia obce", 10035, MenuItemVisibilityCondition.Always));
            #endregion

            // Only for TradeAssistant. The separator is inside the branch so that it appears only
            // together with the three backup-related entries, which use the description overload
            // with the header repeated as the description.
            if (CanBeVisibleOnlyWhenCompanyOpened)
            {
                _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                                        _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened));

                _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                          _menuItemsCreator.CreateNativeCommandMenuItem("Kopia bezpieczeństwa", "Kopia bezpieczeństwa", 32778, MenuItemVisibilityCondition.WhenCompanyOpened));

                _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                          _menuItemsCreator.CreateNativeCommandMenuItem("Odtwarzanie danych", "Odtwarzanie danych", 32772, MenuItemVisibilityCondition.WhenCompanyOpened));

                _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                          _menuItemsCreator.CreateNativeCommandMenuItem("Ustawienia kopii bezpieczeństwa", "Ustawienia kopii bezpieczeństwa", 32779, MenuItemVisibilityCondition.WhenCompanyOpened));
            }

            // From here the company menu is the same for both lines. This separator uses Always,
            // while the entry after it uses WhenCompanyOpened.
            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                  _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                  _menuItemsCreator.CreateNativeCommandMenuItem("K_oniec pracy z firmą", 58004, MenuItemVisibilityCondition.WhenCompanyOpened));

            // Uses the five-argument overload: header, description, shortcut text, command id and
            // condition. This entry and the separator above it are the company entries with
            // Always.
            _shellNavigator.AddMenuItem(MenuNames.MenuCompany,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("_Koniec", "Zakończenie pracy programu", "Alt+F4", 57665, MenuItemVisibilityCondition.Always));
            #endregion

            #region File
            // The File menu itself is gated on WhenCompanyOpened and registered under
            // MenuNames.MenuFile; all card-index entries below target that name.
            _shellNavigator.AddMenuItem(RegionNames.MenuRegion, _menuItemsCreator.CreateMenuItem("Kartotek_i", MenuItemVisibilityCondition.WhenCompanyOpened),
                                                                MenuNames.MenuFile);

            // The card indexes come in pairs. For example, Sales is added once as command 62863
            // with "Ctrl+Shift+1" under NewCardIndex, and once through the Extended creator method
            // as 10001 with "Ctrl+1" under OldCardIndex. Changing one side of a pair without the
            // other changes only one of the two modes.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                      _menuItemsCreator.CreateNativeCommandMenuItem("_Sprzedaż", "Kartoteka dokumentów sprzedaży", "Ctrl+Shift+1", 62863, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItemExtended("Sprzedaż", "Kartoteka dokumentów sprzedaży", "Ctrl+1", 10001, MenuItemVisibilityCondition.OldCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                      _menuItemsCreator.CreateNativeCommandMenuItem("_Magazyn", "Kartoteka dokumentów magazynowych", "Ctrl+Shift+2", 62864, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItemExtended("Magazyn", "Kartoteka dokumentów magazynowych", "Ctrl+2", 10002, MenuItemVisibilityCondition.OldCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Zak_up", "Kartoteka dokumentów zakupu", "Ctrl+Shift+3", 62865, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItemExtended("Zakup", "Kartoteka dokumentów zakupu", "Ctrl+3", 10003, MenuItemVisibilityCondition.OldCardIndex));

            // Deliveries has no OldCardIndex counterpart, and the same holds for reservations,
            // waybills, debt collection and price lists. They exist only under NewCardIndex.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("_Dostawy", "Kartoteka dostaw", "Ctrl+Shift+D", 62870, MenuItemVisibilityCondition.NewCardIndex));

            // Payments breaks the otherwise consecutive Ctrl+Shift numbering: it uses
            // "Ctrl+Shift+4", matching its Old counterpart's "Ctrl+4".
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Płatności", "Kartoteka płatności", "Ctrl+Shift+4", 62885, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItemExtended("Płatności", "Kartoteka płatności", "Ctrl+4", 10006, MenuItemVisibilityCondition.OldCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Rezer_wacje", "Kartoteka rezerwacji", "Ctrl+Shift+W", 62871, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Listy przewozowe", "Kartoteka listów przewozowych", "Ctrl+Shift+L", 62901, MenuItemVisibilityCondition.NewCardIndex));

            // The only entry using WhenCompanyOpenedAsSystemAdministratorMigration. It has no
            // shortcut argument, so it uses the description overload.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Błędne dokumenty z Lorvomex 2.0", "Dokumenty zmigrowane", 62900, MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministratorMigration));

            // Separators in the File menu use Always, so they are added regardless of the
            // card-index mode chosen by the surrounding pairs.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile, _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always));

            // The order pair (foreign and own orders) follows the same New/Old scheme as the
            // entries above, with Ctrl+Shift+5/6 against Ctrl+5/6.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                      _menuItemsCreator.CreateNativeCommandMenuItem("Zamówienia o_bce", "Kartoteka zamówień obcych", "Ctrl+Shift+5", 62867, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItemExtended("Zamówienia obce", "Kartoteka zamówień obcych", "Ctrl+5", 10014, MenuItemVisibilityCondition.OldCardIndex));
                                       
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                      _menuItemsCreator.CreateNativeCommandMenuItem("Zamówienia własn_e", "Kartoteka zamówień własnych", "Ctrl+Shift+6", 62866, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItemExtended("Zamówienia własne", "Kartoteka zamówień własnych", "Ctrl+6", 10015, MenuItemVisibilityCondition.OldCardIndex));
                                           
            _shellNavigator.AddMenuItem(MenuNames.MenuFile, _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always));

            // Contractors break the numeric order: the key numbers 8 here and 7 for goods follow
            // the menu order, not the key order.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                      _menuItemsCreator.CreateNativeCommandMenuItem("_Kontrahenci", "Kartoteka kontrahentów", "Ctrl+Shift+8", 62869, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItemExtended("Kontrahenci", "Kartoteka kontrahentów", "Ctrl+8", 10004, MenuItemVisibilityCondition.OldCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Windykacja", "Kartoteka zleceń windykacyjnych", "", 62951, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Towa_ry", "Kartoteka towarów", "Ctrl+Shift+7", 62868, MenuItemVisibilityCondition.NewCardIndex));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItemExtended("Towary", "Kartoteka towarów", "Ctrl+7", 10005, MenuItemVisibilityCondition.OldCardIndex));
                                        
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                       _menuItemsCreator.CreateNativeCommandMenuItem("Cenniki", "Kartoteka cenników", "", 62949, MenuItemVisibilityCondition.NewCardIndex));

            // Employees, offices and persons use Always instead of a New/Old pair, so each is
            // added once and serves both card-index modes.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("Pracownicy", "Kartoteka pracowników", "Ctrl+9", 10010, MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("Urzędy", "Kartoteka urzędów", "Ctrl+0", 10011, MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                     _menuItemsCreator.CreateNativeCommandMenuItem("_Osoby", 59306, MenuItemVisibilityCondition.Always));

            // is hidden only for TA version
            if (CanShowOrdersFromProd())
            {
                // The separators on either side of Zlecenia are inside the branch too. For
                // TradeAssistant the menu goes straight from "_Osoby" to "Raporty" with no stray
                // separators.
                _shellNavigator.AddMenuItem(MenuNames.MenuFile, _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always));

                _shellNavigator.AddMenuItem(MenuNames.MenuFile, _menuItemsCreator.CreateNativeCommandMenuItem("Zlecenia", 10016, MenuItemVisibilityCondition.Always));

                _shellNavigator.AddMenuItem(MenuNames.MenuFile, _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always));
            }
            // Reports and settings are added for both product lines with Always. Their shortcuts
            // Ctrl+R and Ctrl+U are passed as shortcut text.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("Raporty", "Kartoteka raportów", "Ctrl+R", 10008, MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                      _menuItemsCreator.CreateNativeCommandMenuItem("Ustawienia", "Ustawienia programu", "Ctrl+U", 10007, MenuItemVisibilityCondition.Always));

            //czesc dotyczaca BI - MenuItemVisibilityCondition.WhenCompanyOpened_BI
            _shellNavigator.AddMenuItem(MenuNames.MenuFile, _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened_BI));

            // Shares WhenCompanyOpened_BI with the separator above, so the separator and the
            // cockpit entry follow the same condition.
            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                   _menuItemsCreator.CreateNativeCommandMenuItem("Kokpit BI", "Kokpit BI", "Ctrl+B", 10017, MenuItemVisibilityCondition.WhenCompanyOpened_BI));

            // A separate top-level BI menu is registered here in the middle of the File section.
            // Calls target menus by name, so its place in the code does not move any File entry.
            _shellNavigator.AddMenuItem(RegionNames.MenuRegion, _menuItemsCreator.CreateMenuItem("Zestawienia _BI", MenuItemVisibilityCondition.WhenCompanyOpened_BI),
                                                                MenuNames.MenuBI);

            _shellNavigator.AddMenuItem(MenuNames.MenuBI,
                                     _menuItemsCreator.CreateNativeCommandMenuItem("Odśwież listę zestawień", 10018, MenuItemVisibilityCondition.WhenCompanyOpened_BI));

            // The Smart BI top-level menu has its own condition, WhenCompanyOpened_SmartBI. The
            // same condition is repeated on each child below.
            _shellNavigator.AddMenuItem(RegionNames.MenuRegion, _menuItemsCreator.CreateMenuItem("_Smart BI", MenuItemVisibilityCondition.WhenCompanyOpened_SmartBI),
                                                    MenuNames.MenuSmartBI);

            // Passes an empty description through the description overload. Command 10021 is also
            // passed for "Wykresy" further down in the File menu.
            _shellNavigator.AddMenuItem(MenuNames.MenuSmartBI,
                                    _menuItemsCreator.CreateNativeCommandMenuItem("_Lista raportów", "", 10021, MenuItemVisibilityCondition.WhenCompanyOpened_SmartBI));

            _shellNavigator.AddMenuItem(MenuNames.MenuSmartBI,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("_Odśwież listę raportów", "", 10044, MenuItemVisibilityCondition.WhenCompanyOpened_SmartBI));

            // The last Smart BI entry added in this method is this separator, with the submenu's
            // own condition.
            _shellNavigator.AddMenuItem(MenuNames.MenuSmartBI, _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened_SmartBI));


            // File entries resume here after the BI and Smart BI menus were registered in between.
            // This Always separator stands before "Wykresy".
            _shellNavigator.AddMenuItem(MenuNames.MenuFile, _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuFile,
                                      _menuItemsCreator.CreateNativeCommandMenuItem("Wykresy", "Kartoteka wykresów", "Ctrl+W", 10021, MenuItemVisibilityCondition.Always));

            #endregion

            #region Windows
            // The Window top-level entry is built directly with Tag 8m and registered as
            // MenuNames.MenuWindow.
            _shellNavigator.AddMenuItem(RegionNames.MenuRegion,
                new MenuItem() { Header = "O_kno", Tag = 8m },
                MenuNames.MenuWindow);

            // The toolbar toggle uses Always, so it is added regardless of company state, unlike
            // the window-arrangement entries below.
            _shellNavigator.AddMenuItem(MenuNames.MenuWindow,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("_Pasek narzędziowy", 32899, MenuItemVisibilityCondition.Always));

            // The colour-scheme submenu uses WhenCompanyClosed and is registered as
            // MenuNames.MenuLook. Its two children below use Always.
            _shellNavigator.AddMenuItem(MenuNames.MenuWindow,
                                        _menuItemsCreator.CreateMenuItem("_Schemat kolorów", MenuItemVisibilityCondition.WhenCompanyClosed), MenuNames.MenuLook);
            _shellNavigator.AddMenuItem(MenuNames.MenuLook,
                                         _menuItemsCreator.CreateNativeCommandMenuItem("Sage Lorvomex", 58073, MenuItemVisibilityCondition.Always));
            _shellNavigator.AddMenuItem(MenuNames.MenuLook,
                                         _menuItemsCreator.CreateNativeCommandMenuItem("Kolory systemowe", 58076, MenuItemVisibilityCondition.Always));

            // This separator and the three window-arrangement entries after it share
            // WhenCompanyOpened, so they come as one group.
            _shellNavigator.AddMenuItem(MenuNames.MenuWindow,
                                    _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened));

            // The long Polish text is the description argument, not the header.
            _shellNavigator.AddMenuItem(MenuNames.MenuWindow,
                                     _menuItemsCreator.CreateNativeCommandMenuItem("_Kaskada", "Ułóż wszystkie otwarte okna programu, tak aby były widoczne ich paski tytułu", 57650, MenuItemVisibilityCondition.WhenCompanyOpened));

            _shellNavigator.AddMenuItem(MenuNames.MenuWindow,
                                     _menuItemsCreator.CreateNativeCommandMenuItem("_Uporządkuj ikony", "Uporządkuj ikony zminimalizowanych okien programu", 57649, MenuItemVisibilityCondition.WhenCompanyOpened));

            _shellNavigator.AddMenuItem(MenuNames.MenuWindow,
                                     _menuItemsCreator.CreateNativeCommandMenuItem("_Zamknij wszystkie okna", "Zamknij wszystkie okna.", 57654, MenuItemVisibilityCondition.WhenCompanyOpened));

            #endregion

            #region Administration

            // The whole administration menu, parent and children, is added only for
            // TradeAssistant. For Office none of these calls run.
            if (CanBeVisibleOnlyWhenCompanyOpened)
            {
                _shellNavigator.AddMenuItem(RegionNames.MenuRegion, _menuItemsCreator.CreateMenuItem("A_dministracja", MenuItemVisibilityCondition.WhenCompanyOpened),
                                                                    MenuNames.MenuAdministration);

                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Użytkownicy", "Użytkownicy", 62883, MenuItemVisibilityCondition.WhenCompanyOpened));

                // Unlike its siblings, the failed-login-attempts entry uses Always rather than
                // WhenCompanyOpened.
                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Nieudane próby logowania", "Nieudane próby logowania", 62877, MenuItemVisibilityCondition.Always));

                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Zestawy praw", "Zestawy praw", 62878, MenuItemVisibilityCondition.WhenCompanyOpened));

                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Polityka haseł", "Polityka haseł", 62879, MenuItemVisibilityCondition.WhenCompanyOpened));

                // This is the TradeAssistant counterpart of the company-menu password change,
                // which is added only for Office. Its command id, 62880, differs from the 59303
                // used there.
                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Zmiana hasła", "Zmiana hasła", 62880, MenuItemVisibilityCondition.WhenCompanyOpened));

                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Widoczne moduły", "Widoczne moduły", 62881, MenuItemVisibilityCondition.WhenCompanyOpened));

                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Licencje", "Licencje", 62882, MenuItemVisibilityCondition.WhenCompanyOpened));

                // Only the key's presence in appSettings matters; its value is never read. The
                // array Contains check is ordinal and case-sensitive, so a key spelled with
                // different letter case does not add the entry.
                if (ConfigurationManager.AppSettings.AllKeys.Contains("FileStreamAttachment"))
                {
                    _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                               _menuItemsCreator.CreateNativeCommandMenuItem("Konfiguracja załączników", "Konfiguracja załączników", 62926, MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministrator));
                }
                // From here, administration entries use WhenCompanyOpenedAsSystemAdministrator,
                // including this separator. The submenu after it is registered as
                // MenuNames.MenuAdvancedDbManagement.
                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministrator));

                // MenuAdvancedDbManagement
                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration, _menuItemsCreator.CreateMenuItem("Zaawansowane zarządzanie indeksami w bazie danych", MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministrator), MenuNames.MenuAdvancedDbManagement);

                // The first two index operations go into the advanced submenu. The rebuild and
                // repair entries that follow target MenuAdministration directly, not this submenu.
                _shellNavigator.AddMenuItem(MenuNames.MenuAdvancedDbManagement,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Generuj domyślne wartości indeksów bazy danych", "Generuj domyślne wartości indeksów bazy danych", 62886, MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministrator));

                _shellNavigator.AddMenuItem(MenuNames.MenuAdvancedDbManagement,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Wykonaj operację aktualizacji statystyk (update statistics)", "Wykonaj operację aktualizacji statystyk (update statistics)", 62887, MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministrator));

                // Added straight to the administration menu, after the advanced submenu, with the
                // same system-administrator condition.
                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Przebuduj indeksy bazy danych wartościami domyślnymi", "Przebuduj indeksy bazy danych wartościami domyślnymi", 62888, MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministrator));

                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Przebuduj i nadpisz wszystkie indeksy bazy danych wartościami domyślnymi", "Przebuduj i nadpisz wszystkie indeksy bazy danych wartościami domyślnymi", 62889, MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministrator));

                // The last administration entry. Its description text differs from its header,
                // unlike most entries in this block.
                _shellNavigator.AddMenuItem(MenuNames.MenuAdministration,
                                            _menuItemsCreator.CreateNativeCommandMenuItem("Napraw użytkowników bazy danych", "Napraw użytkowników bazy danych wartościami domyślnymi", 62928, MenuItemVisibilityCondition.WhenCompanyOpenedAsSystemAdministrator));
            }
            #endregion

            #region Help

            // Help entries are added with rising Tag values. The first ones are built directly
            // with a DelegateCommand bound to a private handler, so no native command id or
            // visibility condition is involved.
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp,
                        new MenuItem()
                        {
                            Header = "Centrum pomocy",
                            Command = new DelegateCommand(RunHelpCenter),
                            Tag = 1m
                        });

            // Same pattern as the entry above, bound to RunCustomerVoice with Tag 2m.
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp,
                  new MenuItem()
                  {
                      Header = "Zgłaszanie sugestii",
                      Command = new DelegateCommand(RunCustomerVoice),
                      Tag=2m
                  });


            // Built by the creator with a native command. Tag is then overwritten with 3m before
            // the item is passed to the navigator, replacing whatever the creator set.
            var reportProblemMenuItem = _menuItemsCreator.CreateNativeCommandMenuItem("Zgłaszanie problemu", 58024, MenuItemVisibilityCondition.Always);
            reportProblemMenuItem.Tag = 3m;
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp, reportProblemMenuItem);

            _shellNavigator.AddMenuItem(MenuNames.MenuHelp,
                new MenuItem()
                {
                    Header = "Akademia Pridavan - szkolenia",
                    Command = new DelegateCommand(RunLorvomexAcademy),
                    Tag = 5m
                });

            // The lambda defers resolving the remote assistance provider to click time, so
            // building the menu does not require that service to be registered.
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp,
                        new MenuItem()
                        {
                            Header = "Pomoc Zdalna - AnyDesk",
                            Command = new DelegateCommand(() => OpenRemoteAssistant()),
                            Tag = 6m
                        });

            // Despite the variable name, this is an item with header "-" carrying Tag 7m, placed
            // after the remote assistance entry.
            var remoteAssistMenuItem = _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always);
            remoteAssistMenuItem.Tag = 7m;
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp, remoteAssistMenuItem);


            // The messages entry uses WhenCompanyOpened and Tag 8m, set after creation in the same
            // way as the report-problem entry.
            var systemMessageMenuItem = _menuItemsCreator.CreateNativeCommandMenuItem("Komunikaty Lorvomex", 58039, MenuItemVisibilityCondition.WhenCompanyOpened);
            systemMessageMenuItem.Tag = 8m;
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp, systemMessageMenuItem);

            // Uses WhenCompanyOpened, the same condition as the documentation submenu that follows
            // it.
            var firstSeparatorMenuItem = _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened);
            firstSeparatorMenuItem.Tag = 9m;
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp, firstSeparatorMenuItem);

            // Gets Tag 10m and is registered as MenuNames.MenuHelpDocumentation. Its children
            // below keep whatever Tag the creator gives them, because none is set here.
            var documentationMenuItem = _menuItemsCreator.CreateMenuItem("Dokumentacja", MenuItemVisibilityCondition.WhenCompanyOpened);
            documentationMenuItem.Tag = 10m;
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp, documentationMenuItem, MenuNames.MenuHelpDocumentation);

            // The documentation children all use Always, while their parent uses
            // WhenCompanyOpened.
            _shellNavigator.AddMenuItem(MenuNames.MenuHelpDocumentation,
                       _menuItemsCreator.CreateNativeCommandMenuItem("Aktualności", 58021, MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuHelpDocumentation,
                       _menuItemsCreator.CreateNativeCommandMenuItem("Spis _treści", "Wyświetla spis treści", 57666, MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuHelpDocumentation,
                        _menuItemsCreator.CreateNativeCommandMenuItem("Załącznik nr 15 do VAT", "Załącznik nr 15 do VAT", 58055, MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuHelpDocumentation,
                                     _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuHelpDocumentation,
                       _menuItemsCreator.CreateNativeCommandMenuItem("Umowa licencyjna", 58025, MenuItemVisibilityCondition.Always));

            _shellNavigator.AddMenuItem(MenuNames.MenuHelpDocumentation,
                       _menuItemsCreator.CreateNativeCommandMenuItem("Umowa licencyjna - załączniki", 58023, MenuItemVisibilityCondition.Always));

            // Tag 11m with Always. It separates the documentation submenu from the about entry
            // that follows.
            var secondSeparatorMenuItem = _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always);
            secondSeparatorMenuItem.Tag = 11m;
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp, secondSeparatorMenuItem);
            // The about entry is the last help item, with Tag 12m. Its description is passed
            // unchanged to the creator.
            var aboutMenuItem = _menuItemsCreator.CreateNativeCommandMenuItem("_O programie...", "Wyświetla informacje o programie AMFM", 57664, MenuItemVisibilityCondition.Always);
            aboutMenuItem.Tag = 12m;
            _shellNavigator.AddMenuItem(MenuNames.MenuHelp, aboutMenuItem);

            #endregion

            #region eBOK

            // The eBOK top-level entry is built directly with Tag 10m. Its single child below uses
            // Always.
            _shellNavigator.AddMenuItem(RegionNames.MenuRegion,
                                               new MenuItem() { Header = "eBOK", Tag = 10m },
                                               MenuNames.MenuEbok);

            _shellNavigator.AddMenuItem(MenuNames.MenuEbok,
                _menuItemsCreator.CreateNativeCommandMenuItem("Zaloguj się do eBOKa", 58100, MenuItemVisibilityCondition.Always));
            #endregion

            #region Archiwum eKSeF / eArchiwum KSeF
            // The KSeF top-level entry comes from the creator with WhenCompanyOpened_KSEF, and its
            // Tag is set to 12m before it is registered as MenuNames.MenuEArchiwumKsef.
            var eArchiwumKsefMenuItem = _menuItemsCreator.CreateMenuItem("KSeF", MenuItemVisibilityCondition.WhenCompanyOpened_KSEF);
            eArchiwumKsefMenuItem.Tag = 12m;

            _shellNavigator.AddMenuItem(RegionNames.MenuRegion, eArchiwumKsefMenuItem, MenuNames.MenuEArchiwumKsef);

            // Both KSeF children repeat the parent's WhenCompanyOpened_KSEF condition rather than
            // using Always.
            _shellNavigator.AddMenuItem(MenuNames.MenuEArchiwumKsef,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("Lista dokumentów w Lorvomex KSeF", 10036, MenuItemVisibilityCondition.WhenCompanyOpened_KSEF));

            _shellNavigator.AddMenuItem(MenuNames.MenuEArchiwumKsef,
                                        _menuItemsCreator.CreateNativeCommandMenuItem("Wyloguj z Lorvomex KSeF", 10037, MenuItemVisibilityCondition.WhenCompanyOpened_KSEF));

            #endregion

        }

        #endregion
    }
}
