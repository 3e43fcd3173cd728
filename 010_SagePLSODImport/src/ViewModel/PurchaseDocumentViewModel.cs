/*
 * Backs a WPF view where a purchase document imported from SOD is checked and edited, shown next
 * to the source SOD VAT note. The constructor resolves its services from the Unity container,
 * builds the commands and loads the lookup lists; the host then assigns SODDocument and
 * PurchaseDocument. Setting PurchaseDocument pushes values through dependent properties in a set
 * order: department gives cash registries, the cash registry gives payment forms. IsReadOnly gates
 * every edit: setters write to the document only when editable and still raise notifications when
 * not. Reconciliation commands link a chosen contractor to the SOD seller id and re-read the link
 * after each change.
 */
using Prism.Commands;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.ApplicationLayer.Documents.Services.Commons;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Repositories.Departments;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Services;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.Contacts;
using Lorvomex.Common.Subjects.Contractors;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;

namespace Sage.PL.SODImport.ViewModel
{
	public class PurchaseDocumentViewModel : ViewModelBase
	{
		private readonly IFactoryService _factoryService;
	  private readonly IHmfNavigator _hmfNavigator;
	  private readonly IContractorRepository _contractorRepository;
		private readonly IShowMessage _showMessage;
		private readonly ILoginService _loginService;
		private readonly ICashRegistryRepository _cashRegistryRepository;
		private readonly IPaymentFormRepository _paymentFormRepository;
		private readonly IDepartmentRepository _departmentRepository;
		private readonly ICurrenciesRepository _currenciesRepository;
		private readonly IFieldLookupRepository _fieldLookupRepository;
		private readonly ICatalogLookupRepository _catalogLookupRepository;
		private readonly IHmfContextManager _hmfContextManager;
		private readonly IPermissionsManager _permissionsManager;
		private readonly ICardIndexKindRepository<PurchaseDocumentKind> _kindRepository;
		private readonly JPK_V7ServiceWithGui _jpkService;
		private readonly PurchaseDocumentService _documentService;
		/// <summary>
		/// A new context is created per view model and passed to every contractor query made by
		/// ContractorsSource.
		/// </summary>
		private WorkingContext _workingContext = new WorkingContext();

		/// <summary>
		/// Resolved as LinkClientService and handed to the navigator so the new-contractor and
		/// choose-contractor dialogs can return the picked contractor through their callbacks.
		/// </summary>
		public ILinkClient LinkClient;

		public PurchaseDocumentViewModel(IUnityContainer container)
		{
			_factoryService = container.Resolve<IFactoryService>();
			_hmfNavigator = container.Resolve<IHmfNavigator>();
			_contractorRepository = container.Resolve<IContractorRepository>();
			_showMessage = container.Resolve<IShowMessage>();
			_loginService = container.Resolve<ILoginService>();
			_cashRegistryRepository = container.Resolve<ICashRegistryRepository>();
			_paymentFormRepository = container.Resolve<IPaymentFormRepository>();
			_departmentRepository = container.Resolve<IDepartmentRepository>();
			_fieldLookupRepository = container.Resolve<IFieldLookupRepository>();
			_catalogLookupRepository = container.Resolve<ICatalogLookupRepository>();
			_hmfContextManager = container.Resolve<IHmfContextManager>();
			_permissionsManager = container.Resolve<IPermissionsManager>();
			_kindRepository = container.Resolve<ICardIndexKindRepository<PurchaseDocumentKind>>();
			_currenciesRepository = container.Resolve<ICurrenciesRepository>();
			_jpkService = container.Resolve<JPK_V7ServiceWithGui>();
			_documentService = container.Resolve<PurchaseDocumentService>();
			LinkClient = container.Resolve<SODImport.Services.LinkClientService>();

			// Keeps a clone of the document before editing starts, so CancelCommand can restore
			// it.
			EditCommand = new DelegateCommand(() =>
			{
				_oryginalDocument = PurchaseDocument.Clone();
				IsReadOnly = false;
			});
			// Runs the document's own validation, re-notifies the whole document so bound fields
			// refresh, then returns to read-only.
			SaveCommand = new DelegateCommand(() =>
			{
				PurchaseDocument.Validate();
				OnPropertyChanged(nameof(PurchaseDocument));
				IsReadOnly = true;
			});
			CancelCommand = new DelegateCommand(() =>
			{
				PurchaseDocument = _oryginalDocument;
				IsReadOnly = true;
			});
			NewSellerCommand = new DelegateCommand(() =>
			{
				// The callback assigns through the SellerId setter, which loads the contractor by
				// id; if the view is read-only at that moment, the id is not written.
				_hmfNavigator.NewContractor(LinkClient, data => SellerId = data.Id);
			});
			NewDelivererCommand = new DelegateCommand(() =>
			{
				_hmfNavigator.NewContractor(LinkClient, data => DelivererId = data.Id);
			});
			// Enabled when a seller is chosen, the SOD seller carries a positive id, and the
			// chosen seller is not already the reconciled contractor. RemoveReconciliationCommand
			// uses the opposite last test, so for one seller at most one of the two is enabled.
			AddReconciliationCommand = new DelegateCommand(AddReconciliation, () =>
			{
				return SellerId != null && SODSeller?.Id != null && SODSeller.Id.IntId > 0 && SellerId != ReconciledId.GetValueOrDefault();
			});
			RemoveReconciliationCommand = new DelegateCommand(RemoveReconciliation, () =>
			{
				return SellerId != null && SODSeller?.Id != null && SODSeller.Id.IntId > 0 && ReconciledId.GetValueOrDefault() == SellerId;
			});
			ChooseSellerCommand = new DelegateCommand(() =>
			{
				_hmfNavigator.ChooseContractor(LinkClient, data => SellerId = data.Id);
			});
			ChooseDelivererCommand = new DelegateCommand(() =>
			{
				_hmfNavigator.ChooseContractor(LinkClient, data => DelivererId = data.Id);
			});
			PreviewSellerCommand = new DelegateCommand(() =>
			{
				_hmfNavigator.OpenContractor(SellerId.GetValueOrDefault(), false);
			}, () =>
			{
				return SellerId.GetValueOrDefault() > 0;
			});
			PreviewDelivererCommand = new DelegateCommand(() =>
			{
				_hmfNavigator.OpenContractor(DelivererId.GetValueOrDefault(), false);
			}, () =>
			{
				return DelivererId.GetValueOrDefault() > 0;
			});
			// The parameter is a document position from the view; the command runs only for a
			// product with a positive id.
			PreviewProductCommand = new DelegateCommand<PositionDTO>(x =>
			{
				_hmfNavigator.OpenProduct(x.Product.Id, false);
			}, x =>
			{
				return x.Product.Id > 0;
			});

			ChooseJpkAttributesCommand = new DelegateCommand(() =>
			{
				// The attribute dialog gets the current attributes and its out value replaces them
				// on the document.
				_jpkService.ChooseAttributes(PurchaseDocument.JPK_V7Attributes, out var attributes);
				PurchaseDocument.JPK_V7Attributes = attributes;
				OnPropertyChanged(nameof(PurchaseDocument));
			});

			// Keeps the bound contractor list and the chosen seller and deliverer in step with
			// contractor changes made elsewhere in the application.
			Lorvomex.Common.Subjects.Contractors.FContractors.ContractorChanged += FContractors_ContractorChanged;

			// The lookup lists must be loaded before any document is assigned, because the
			// PurchaseDocument setter filters the payment forms held in _paymentForms.
			LoadItems();

			// No document is set yet, so the IsReadOnly setter forces true and skips its
			// notifications.
			IsReadOnly = true;
		}

		/// <summary>
		/// Fills the lookup lists once. Document types are limited to those the factory service
		/// allows to be imported from SOD, and departments to those of the logged-in user. All
		/// payment forms are kept privately and filtered per cash registry later.
		/// </summary>
		private void LoadItems()
		{
			var allDocTypes = _documentService.GetPurchaseDocumentTypes();
			DocumentTypes = allDocTypes.Where(x => _factoryService.CanBeImportedFromSOD(x.Type)).ToList();
			OnPropertyChanged(nameof(DocumentTypes));
			Departments = _departmentRepository.GetAllUserDepartments(_loginService.CurrentUser.Id);
			OnPropertyChanged(nameof(Departments));
			AccountingSchemes = _factoryService.GetAccountingSchemas();
			OnPropertyChanged(nameof(AccountingSchemes));
			Currencies = _currenciesRepository.GetAll();
			OnPropertyChanged(nameof(Currencies));
			Kinds = _kindRepository.GetAll();
			OnPropertyChanged(nameof(Kinds));
			_paymentForms = _paymentFormRepository.GetAll();
		}

		/// <summary>
		/// On removal, a seller or deliverer that matches the removed id is cleared. On any other
		/// change, a matching id is assigned to itself: when editable this reloads the contractor
		/// with its new data, and in either mode it raises notifications and refreshes the
		/// commands.
		/// </summary>
		private IResult FContractors_ContractorChanged(object sender, ContractorChangedEventArgs args)
		{
			OnPropertyChanged(nameof(ContractorsSource));
			if (args.ChangeType == DataChangeType.Remove)
			{
				if (SellerId != null && args.ContractorId.IntId == SellerId)
				{
					SellerId = null;
				}
				if (DelivererId != null && args.ContractorId.IntId == DelivererId)
				{
					DelivererId = null;
				}
			}
			else
			{
				if (SellerId != null && args.ContractorId.IntId == SellerId)
				{
					SellerId = args.ContractorId.IntId;
				}
				if (DelivererId != null && args.ContractorId.IntId == DelivererId)
				{
					DelivererId = args.ContractorId.IntId;
				}

			}
			return null;
		}

		/// <summary>
		/// If the SOD seller is already linked to another contractor, that link is removed before
		/// the new one is set. For example, with the old link 12 and the chosen seller 7, it
		/// removes (12, SOD id), sets (7, SOD id) and re-reads 7. Add is then disabled and Remove
		/// enabled. ReconciledId is re-read after any confirmed answer, even when a call fails.
		/// </summary>
		private void AddReconciliation()
		{
			var oldId = _factoryService.GetReconciledContractor(SODSeller.Id.IntId);

			// Guards against a duplicate link when the stored link differs from the cached
			// ReconciledId that the can-execute check used.
			if(oldId == SellerId)
			{
				_showMessage.ShowMessage($"Kontrahent już jest powiązany z sprzedawcą SOD", null);
				return;
			}

			var question = $"Czy powiązać sprzedawcę w SOD:\r  {SODSeller.Name}\rz kontrahentem:\r  {PurchaseDocument.Seller.Name}?";
			// An old id of 0 means no existing link, and no removal is attempted.
			if(oldId > 0)
			{
				question += $"\rDotychczasowe powiązanie z kontrahentem ID={oldId} zostanie usunięte";
			}

			if(_showMessage.ShowQuestion(question, null) == MessageResult.Yes)
			{
				if(oldId == 0 || _factoryService.RemoveReconciledContractor(oldId, SODSeller.Id.IntId))
				{
					if (_factoryService.SetReconciledContractor(SellerId.Value, SODSeller.Id.IntId))
					{
						_showMessage.ShowMessage($"Powiązanie zostało utworzone.\rProszę wykonać ponowne uzgodnienie dokumentów sprzedawcy {SODSeller.Name}");
					}
				}

				ReconciledId = _factoryService.GetReconciledContractor(SODSeller.Id.IntId);
			}
		}
		/// <summary>
		/// Asks for confirmation, removes the link between the chosen seller and the SOD seller id,
		/// then re-reads ReconciledId so the enabled state of both commands follows the stored
		/// link.
		/// </summary>
		private void RemoveReconciliation()
		{
			if (_showMessage.ShowQuestion($"Czy usunąć powiązanie kontrahenta\r    {PurchaseDocument.Seller.Name}\rz sprzedawcą w SOD:\r  {SODSeller.Name}?",
				null) == MessageResult.Yes)
			{
				if(_factoryService.RemoveReconciledContractor(SellerId.Value, SODSeller.Id.IntId))
				{
					_showMessage.ShowMessage($"Powiązanie zostało usunięte.\r Proszę wykonać ponowne uzgodnienie dokumentów sprzedawcy\r  {SODSeller.Name}");
				}

				ReconciledId = _factoryService.GetReconciledContractor(SODSeller.Id.IntId);
			}
		}

		private Model.PurchaseDocument _oryginalDocument;
		private Model.PurchaseDocument _purchaseDocument;
		/// <summary>
		/// Aktualnie edytowany dokument
		/// </summary>
		public Model.PurchaseDocument PurchaseDocument
		{
			get { return _purchaseDocument; }
			// The order matters: CashRegistries must be recomputed before CashRegistry is read,
			// and PaymentForms is filtered by that registry's type. Replacing the document
			// re-raises every dependent property, so the whole view follows the new instance.
			set
			{
				_purchaseDocument = value;
				OnPropertyChanged(nameof(PurchaseDocument));
				OnPropertyChanged(nameof(SellerId));
				OnPropertyChanged(nameof(DelivererId));
				OnPropertyChanged(nameof(IsDeliverer));
				OnPropertyChanged(nameof(DocumentType));
				OnPropertyChanged(nameof(Department));
				CashRegistries = Department != null ? 
					_factoryService.GetUserCashRegistries(Department.Id) : null;
				OnPropertyChanged(nameof(CashRegistries));
				OnPropertyChanged(nameof(CashRegistry));
				PaymentForms = CashRegistry != null ? _paymentForms.Where(x => x.RegistryType == CashRegistry.RegistryType).ToList() : null;
				OnPropertyChanged(nameof(PaymentForms));
				OnPropertyChanged(nameof(PaymentForm));
				OnPropertyChanged(nameof(TagField));
			}
		}

		public ICollection<DocumentType> DocumentTypes { get; set; }
		public ICollection<Department> Departments { get; set; }
		public ICollection<CashRegistry> CashRegistries { get; set; }
		public ICollection<PaymentForm> PaymentForms { get; set; }
		public ICollection<AccountingScheme> AccountingSchemes { get; set; }
		public ICollection<Currency> Currencies { get; set; }
		public ICollection<PurchaseDocumentKind> Kinds { get; set; }
		/// <summary>
		/// Returns the tag lookups owned by purchase documents, matched against the current
		/// TagField value, and queries again on each read.
		/// </summary>
		public IEnumerable<FieldLookup> TagsSource
		{
			get
			{
				return _fieldLookupRepository.GetTagLookupByTagOwner("PurchaseDocument", TagField);
			}
		}

		private SODVatNoteDetailDTO _sodDocument;
		private int? _reconciledId;
		private ICollection<PaymentForm> _paymentForms;

		public  SODVatNoteDetailDTO SODDocument
		{
			get { return _sodDocument; }
			// Besides notifying the SOD-derived properties, this reads the stored reconciliation
			// for the SOD seller. A seller without a usable id gives 0, which keeps both
			// reconciliation commands disabled.
			set
			{
				_sodDocument = value;
				OnPropertyChanged(nameof(SODDocument));
				OnPropertyChanged(nameof(SODSeller));
				OnPropertyChanged(nameof(SODDecree));
				ReconciledId = SODSeller?.Id == null ? 0 : _factoryService.GetReconciledContractor(SODSeller.Id.IntId);
			}
		}

		[DirtyCheck]
		public string TagField
		{
			// The marker is held as a char and shown as its numeric code. A marker with code 5
			// reads as "5", and writing "5" stores the char with code 5. Text that byte.Parse
			// rejects, such as "abc" or "300", throws.
			get { return ((byte?)PurchaseDocument?.MarkerChar)?.ToString(); }
			set
			{
				PurchaseDocument.MarkerChar = value != null ? (char)byte.Parse(value) : (char?)null;
				OnPropertyChanged(nameof(TagField));
			}
		}
		/// <summary>
		/// Only active contractors are listed. The query is rebuilt on each read, and a contractor
		/// change notifies this property so the view asks for it again.
		/// </summary>
		public IQueryable<ContractorsShort> ContractorsSource
		{
			get
			{
				return _contractorRepository.GetContractorsShortIQueryable(_workingContext).Where(x => x.Active);
			}
		}

		/// <summary>
		/// Builds a new unsaved contractor object from the SOD seller data on every read, so
		/// callers get a fresh instance each time. The id is set only for a positive contid. The
		/// shortcut falls back to the contid text when there is no symbol. The address is mapped
		/// only when present, with missing parts turned into empty strings.
		/// </summary>
		public IContractor SODSeller
		{
			get
			{
				var sodSeller = SODDocument?.seller;
				if (sodSeller == null) return null;

				IContractor contractor;
				FContractors.NewContractor(out contractor);
				if ((sodSeller.contid ?? 0) > 0)
				{
					contractor.Id = new CIdentifier(sodSeller.contid.Value);
				}
				contractor.Shortcut = sodSeller.symbol ?? sodSeller.contid?.ToString();
				contractor.Name = sodSeller.name_1;
				contractor.NIP = sodSeller.nip___;
				if (sodSeller.address != null)
				{
					contractor.Contact = new CContact()
					{
						MainPostOfficeAddress = new CPostOfficeAddress() {
							AddressName = "adres domyślny",
							Street = sodSeller.address.street ?? "",
							HouseNo = sodSeller.address.bldnum ?? "",
							ApartmentNo = sodSeller.address.fltnum ?? "",
							Place = sodSeller.address.city__ ?? "",
							PostCode = sodSeller.address.code__ ?? "",
							Country = sodSeller.address.isoa2c ?? ""
						}
					};
				}

				return contractor;
			}
		}
		/// <summary>
		/// Returns the basic accounting lines, followed by the parallel ones when those exist. If
		/// only parallel lines exist, the null-conditional call still yields null.
		/// </summary>
		public ICollection<SODDecreeDTO> SODDecree
		{
			get {
				if(SODDocument?.parallel_accounting != null)
				{
					return SODDocument?.basic_accounting?.Concat(SODDocument?.parallel_accounting).ToList();
				}
				return SODDocument?.basic_accounting;
			}
		}

		public int? ReconciledId
		{
			get { return _reconciledId; }
			// Every change re-evaluates whether the add and remove reconciliation commands can
			// run.
			set
			{
				_reconciledId = value;
				OnPropertyChanged(nameof(ReconciledId));
				AddReconciliationCommand.RaiseCanExecuteChanged();
				RemoveReconciliationCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// The getter reads the id of the document's seller. The setter loads the full contractor
		/// for a non-null id or clears the seller for null, but only when editable. Notifications,
		/// command refresh and the reconciliation re-read happen in read-only mode as well.
		/// </summary>
		public int? SellerId
		{
			get
			{
				return PurchaseDocument?.Seller?.Id.IntId;
			}
			set
			{
				if (!IsReadOnly)
				{
					if (value != null)
					{
						IContractor contractor;
						FContractors.GetContractor(new CIdentifier(value.Value), out contractor);
						PurchaseDocument.Seller = contractor;
					}
					else if (PurchaseDocument?.Seller != null)
					{
						PurchaseDocument.Seller = null;
					}
					OnPropertyChanged(nameof(SellerId));
				}
				OnPropertyChanged(nameof(PurchaseDocument));
				PreviewSellerCommand.RaiseCanExecuteChanged();

				NewSellerCommand.RaiseCanExecuteChanged();
				NewDelivererCommand.RaiseCanExecuteChanged();

				if(SODSeller?.Id != null)
				{
					ReconciledId = _factoryService.GetReconciledContractor(SODSeller.Id.IntId);
				}
			}
		}
		/// <summary>
		/// Works like SellerId for the deliverer, without the reconciliation step.
		/// </summary>
		public int? DelivererId
		{
			get
			{
				return PurchaseDocument?.Deliverer?.Id.IntId;
			}
			set
			{
				if (!IsReadOnly)
				{
					if (value != null)
					{
						IContractor contractor;
						FContractors.GetContractor(new CIdentifier(value.Value), out contractor);
						PurchaseDocument.Deliverer = contractor;
					}
					else if (PurchaseDocument?.Deliverer != null)
					{
						PurchaseDocument.Deliverer = null;
					}
					OnPropertyChanged(nameof(DelivererId));
				}
				OnPropertyChanged(nameof(PurchaseDocument));
				PreviewDelivererCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Turning this on gives the document a blank new contractor as deliverer, and turning it
		/// off clears it; the check is simply whether a deliverer exists.
		/// </summary>
		public bool IsDeliverer
		{
			get
			{
				return PurchaseDocument?.Deliverer != null;
			}
			set
			{
				if (!IsReadOnly)
				{
					if (value)
					{
						IContractor contractor;
						FContractors.NewContractor(out contractor);
						PurchaseDocument.Deliverer = contractor;
					}
					else if (PurchaseDocument?.Deliverer != null)
					{
						PurchaseDocument.Deliverer = null;
					}
					OnPropertyChanged(nameof(IsDeliverer));
				}
				OnPropertyChanged(nameof(PurchaseDocument));
			}
		}

		public DocumentType DocumentType
		{
			// Matches the document's type code against the loaded types, ignoring case under the
			// current culture; no match gives null.
			get { return DocumentTypes?.FirstOrDefault(x => x.Code.Equals(PurchaseDocument?.TypeCode, StringComparison.CurrentCultureIgnoreCase)); }
			set
			{
				if (!IsReadOnly)
				{
					PurchaseDocument.TypeCode = value.Code;
					OnPropertyChanged(nameof(DocumentType));
					// When the chosen type has exactly one numbering, its shortcut becomes the
					// document series. For example, a type with the single numbering "FZ" and a
					// document with series "X" ends up with series "FZ". With several numberings
					// the series is left as it is.
					if (value.DocumentNumerations.Count() == 1 && value.DocumentNumerations.First().Shortcut != PurchaseDocument.Series)
					{
						PurchaseDocument.Series = value.DocumentNumerations.First().Shortcut;
					}
				}
				OnPropertyChanged(nameof(PurchaseDocument));
			}
		}
		public Department Department
		{
			// Matches the document's department shortcut the same way, ignoring case under the
			// current culture.
			get { return Departments?.FirstOrDefault(x => x.Shortcut.Equals(PurchaseDocument?.Department, StringComparison.CurrentCultureIgnoreCase)); }
			set
			{
				if (!IsReadOnly)
				{
					PurchaseDocument.Department = value.Shortcut;
				}
				OnPropertyChanged(nameof(Department));
				// The registries are recomputed even in read-only mode, from whatever department
				// the document now names.
				CashRegistries = Department != null ?
					_factoryService.GetUserCashRegistries(Department.Id) : 
					null;
				OnPropertyChanged(nameof(CashRegistries));
				OnPropertyChanged(nameof(CashRegistry));
			}
		}
		public CashRegistry CashRegistry
		{
			// A department with exactly one cash registry always yields that registry, whatever
			// code the document stores. Otherwise the registry is matched by code.
			get {
				if (CashRegistries == null) return null;
				if(CashRegistries.Count() == 1)
				{
					return CashRegistries.First();
				}
				return CashRegistries?.FirstOrDefault(x => x.Code.Equals(PurchaseDocument?.CashRegistryCode, StringComparison.CurrentCultureIgnoreCase)); }
			set
			{
				if (!IsReadOnly)
				{
					PurchaseDocument.CashRegistryCode = value.Code;
					OnPropertyChanged(nameof(PurchaseDocument));
				}
				OnPropertyChanged(nameof(CashRegistry));
				// Payment forms are limited to those whose registry type equals the chosen
				// registry's type, and with no registry the list is null.
				PaymentForms = CashRegistry != null ? _paymentForms.Where(x => x.RegistryType == CashRegistry.RegistryType).ToList() : null;
				OnPropertyChanged(nameof(PaymentForms));
				OnPropertyChanged(nameof(PaymentForm));
			}
		}

		public PaymentForm PaymentForm
		{
			get {
				// The document's payment form id is looked up first, with a missing id treated as
				// the default value. If nothing matches, the registry's default payment form is
				// used, and the result stays null if that is not found either.
				var ret = PaymentForms?.FirstOrDefault(x => x.Id.Equals(PurchaseDocument.PaymentFormId.GetValueOrDefault()));
				if(ret == null) {
					if(CashRegistry?.DefaultIdPaymentForm != null) {
						ret = PaymentForms?.FirstOrDefault(x => x.Id.Equals(CashRegistry?.DefaultIdPaymentForm.Value));
					}
				}
				return ret;
			}
			set
			{
				if (!IsReadOnly)
				{
					PurchaseDocument.PaymentFormId = value.Id;
					OnPropertyChanged(nameof(PurchaseDocument));
				}
				OnPropertyChanged(nameof(PaymentForm));
			}
		}
		private bool _isReadOnly;
		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set
			{
				// Without a document the view is always read-only, and the setter returns before
				// raising any notification.
				if (PurchaseDocument == null)
				{
					_isReadOnly = true;
					return;
				}

				_isReadOnly = value;
				OnPropertyChanged(nameof(IsReadOnly));
				PreviewSellerCommand.RaiseCanExecuteChanged();
				PreviewDelivererCommand.RaiseCanExecuteChanged();

				NewSellerCommand.RaiseCanExecuteChanged();
				NewDelivererCommand.RaiseCanExecuteChanged();

				AddReconciliationCommand.RaiseCanExecuteChanged();
				RemoveReconciliationCommand.RaiseCanExecuteChanged();
			}
		}

		public DelegateCommand PreviewDocumentCommand { get; private set; }
		public DelegateCommand EditCommand { get; private set; }
		public DelegateCommand SaveCommand { get; private set; }
		public DelegateCommand CancelCommand { get; private set; }
		public DelegateCommand NewSellerCommand { get; private set; }
		public DelegateCommand NewDelivererCommand { get; private set; }
		public DelegateCommand AddReconciliationCommand { get; private set; }
		public DelegateCommand RemoveReconciliationCommand { get; private set; }
		public DelegateCommand PreviewSellerCommand { get; private set; }
		public DelegateCommand PreviewDelivererCommand { get; private set; }
		public DelegateCommand<PositionDTO> PreviewProductCommand { get; private set; }
		public DelegateCommand ChooseSellerCommand { get; private set; }
		public DelegateCommand ChooseDelivererCommand { get; private set; }
		public DelegateCommand ChooseJpkAttributesCommand { get; private set; }

		public bool HasPermissionsViewContractorList
		{
			get
			{
				// The access string is passed as given to SafeVerifyAccess, which decides whether
				// the contractor list can be viewed.
				return _permissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2303','LorvomexERP':'d81460e9-d62b-46c3-af3a-b24b8e998166'}" });
			}
		}
		public bool HasPermissionsAddContractor
		{
			get
			{
				// Same kind of check, used for permission to add a contractor.
				return _permissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2070','LorvomexERP':'0c33b1fb-24dc-4f78-a3af-5b241f21d3a7'}" });
			}
		}

	}
}
