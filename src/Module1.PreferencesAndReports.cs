/*
 * Static helpers that work on native-layout objects through raw pointers. They read a power-meter
 * document's per-item values and bind preference and print dialog controls to fields through data
 * exchange. They also keep a report's page-start records in a pointer list, accumulate running
 * sum, count, min and max statistics, and keep a FileInfo behind a GCHandle slot. Dialogs convert
 * stored settings into radio and check fields in OnInitDialog and pack them back in OnOK.
 * AddPageStart appends records that GetPageStart later finds by one-based page number. InitSCMM
 * must seed a statistics block before UpdateSCMM adds to it, HidePanel must run before the print
 * dialog's OnInitDialog, and the FileInfoRoot slot is shared by Assign and GetTarget.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
	internal static int GetElapsedTime(CPowerMeterDoc* self)
	{
		return self->m_nElapsedTime;
	}

	/// <summary>
	/// adItem must point to at least four doubles. nItemIndex is used directly as an index into
	/// m_VIIF, so callers must pass a valid item index.
	/// </summary>
	internal static void GetItemValues(CPowerMeterDoc* self, int nItemIndex, double* adItem)
	{
		VALUE_ITEM_IN_FILE* item = &self->m_VIIF[nItemIndex];
		for (int i = 0; i < 4; i++)
		{
			adItem[i] = -999.99;
		}
		// Slots 0 to 3 start at -999.99 and are filled only while GetValuesPerItem(self) reaches that slot's
		// index plus one and the item's matching flag field is non-zero, so a slot left at -999.99
		// means that value is absent.
		if (GetValuesPerItem(self) >= 1 && item->sPEe != 0)
		{
			*adItem = (double)item->fnPEVal;
		}
		if (GetValuesPerItem(self) >= 2 && item->sPEe_R != 0)
		{
			adItem[1] = (double)item->fnPEVal_R;
		}
		if (GetValuesPerItem(self) >= 3 && item->sPEe_L != 0)
		{
			adItem[2] = (double)item->fnPEVal_L;
		}
		if (GetValuesPerItem(self) >= 4 && item->sPEe_G != 0)
		{
			adItem[3] = (double)item->fnPEVal_G;
		}
		// When AreValuesRaw(self) is non-zero the values go back as stored, with no 888.88 or -888.88
		// substitution.
		if (AreValuesRaw(self) != 0)
		{
			return;
		}
		// The substitution for slot 0 runs only when slot 0 is exactly 0.0. A slot left at -999.99
		// is not zero, so it is never replaced. With characteristics 0x800A the mask gives 0x800A
		// (32778) and the value becomes 888.88. With 0x8008 the first test gives 0x8008, which
		// fails, the second matches 32776, and the value becomes -888.88.
		if (*adItem == 0.0)
		{
			if (((uint)item->sPEValue_Characteristics & 0x800Au) == 32778)
			{
				*adItem = 888.88;
			}
			else if (((uint)item->sPEValue_Characteristics & 0x8008u) == 32776)
			{
				*adItem = -888.88;
			}
		}
		// Slot 0's outcome does not stop this check. Slot 1 is considered only when it holds
		// exactly 0.0, and it then uses the masks 0x8005 and 0x8004 in the same way as slot 0.
		if (adItem[1] != 0.0)
		{
			return;
		}
		if (((uint)item->sPEValue_Characteristics & 0x8005u) == 32773)
		{
			adItem[1] = 888.88;
		}
		else if (((uint)item->sPEValue_Characteristics & 0x8004u) == 32772)
		{
			adItem[1] = -888.88;
		}
	}

	/// <summary>
	/// The result is the 64-bit value returned by _mktime64.
	/// </summary>
	internal static long mktime(tm* _Tm)
	{
		return _mktime64(_Tm);
	}

	internal static int IsLoading(CArchive* self)
	{
		int result;
		// Only the lowest bit of the archive's first 32-bit word is tested. An odd word returns 1
		// and an even word returns 0.
		if ((*(int*)self & 1) != 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Returns the MDI child window's runtime class rather than one of its own. The view and
	/// preference getters below do the same with the form view, property page and property sheet
	/// classes.
	/// </summary>
	internal static CRuntimeClass* GetPowerMeterFrameRuntimeClass()
	{
		return GetMDIChildWndRuntimeClass();
	}

	internal static AFX_MSGMAP* GetMessageMap(CPowerMeterFrame* self)
	{
		return GetPowerMeterFrameMessageMap();
	}

	internal static void SetPMDoc(CPMRPT* self, CPowerMeterDoc* pPMDoc)
	{
		self->m_pPMDoc = pPMDoc;
	}

	internal static CRuntimeClass* GetPowerMeterViewRuntimeClass()
	{
		return GetFormViewRuntimeClass();
	}

	/// <summary>
	/// The base exchange runs first. Each DDX_Text call then pairs a control id with one of the
	/// view's string fields, in both directions depending on pDX.
	/// </summary>
	internal static void DoDataExchange(CPowerMeterView* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
		DDX_Text(pDX, 1316, &self->m_sCorrSuppl);
		DDX_Text(pDX, 1320, &self->m_sCorrSply);
		DDX_Text(pDX, 1315, &self->m_sATuniqueID);
		DDX_Text(pDX, 1317, &self->m_sDeviceSN);
		DDX_Text(pDX, 1319, &self->m_sDeviceCal);
		DDX_Text(pDX, 1318, &self->m_sDeviceName);
	}

	internal static AFX_MSGMAP* GetMessageMap(CPowerMeterView* self)
	{
		return GetPowerMeterViewMessageMap();
	}

	internal static void OnUpdate(CPowerMeterView* self, CView* pSender, int lHint, CObject* pHint)
	{
	}

	/// <summary>
	/// StepItem gets 1 from OnNext and 0 from OnPrevious. These are the only values passed to it in
	/// this code.
	/// </summary>
	internal static void OnNext(CPowerMeterView* self)
	{
		StepItem(self, 1);
	}

	internal static void OnPrevious(CPowerMeterView* self)
	{
		StepItem(self, 0);
	}

	internal static void OnFilePrint(CPowerMeterView* self)
	{
		OnFilePrint((CView*)self);
	}

	internal static int OnPreparePrinting(CPowerMeterView* self, CPrintInfo* pInfo)
	{
		return DoPreparePrinting((CView*)self, pInfo);
	}

	/// <summary>
	/// Destruct always runs. The memory is released only when bit 0 of flags is set, and the same
	/// address is returned in both cases.
	/// </summary>
	internal static void* DeletingDestruct(CReportBase* self, uint flags)
	{
		Destruct(self);
		if ((flags & 1) != 0)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	internal static void hog(CPMRPT* self)
	{
	}

	/// <summary>
	/// The window handle is read as an int at byte offset 32 of the wrapper object, as in the other
	/// SendMessage helpers below. Only the low 16 bits of the height are sent, so 65556 (0x10014)
	/// arrives as 20.
	/// </summary>
	internal unsafe static int SetItemHeight(CListBox* self, int nIndex, uint cyItemHeight)
	{
		return SendMessage(*(int*)((nint)self + 32), LB_SETITEMHEIGHT, (uint)nIndex, (ushort)(cyItemHeight & 0xFFFFu));
	}

	internal unsafe static int GetItemHeight(CListBox* self, int nIndex)
	{
		return SendMessage(*(int*)((nint)self + 32), LB_GETITEMHEIGHT, (uint)nIndex, 0);
	}

	/// <summary>
	/// The font handle returned by the window is passed to FontFromHandle, which supplies the CFont
	/// wrapper.
	/// </summary>
	internal unsafe static CFont* GetFont(CWnd* self)
	{
		return FontFromHandle(SendMessage(*(int*)((nint)self + 32), WM_GETFONT, 0u, 0));
	}

	/// <summary>
	/// Sends message 197 with nChars as wParam and 0 as lParam, and ignores the result.
	/// </summary>
	internal unsafe static void LimitText(CEdit* self, int nChars)
	{
		SendMessage(*(int*)((nint)self + 32), 197u, (uint)nChars, 0);
	}

	internal static CRuntimeClass* GetPreferenceDisplayRuntimeClass()
	{
		return GetPropertyPageRuntimeClass();
	}

	internal static AFX_MSGMAP* GetMessageMap(CPreferenceDisplay* self)
	{
		return GetPreferenceDisplayMessageMap();
	}

	/// <summary>
	/// The spin position must be read before the base OnOK runs. The cast keeps only the low 16
	/// bits of the value returned by GetPos.
	/// </summary>
	internal unsafe static void OnOK(CPreferenceDisplay* self)
	{
		self->m_nGraphPoints = (short)GetPos(&self->m_ctrlPointSpin);
		OnOK((CPropertyPage*)self);
	}

	internal static void hoy(CPreferenceDisplay* self)
	{
		UpdateControls(self);
	}

	internal static void hoz(CPreferenceDisplay* self)
	{
		UpdateControls(self);
	}

	internal static void hpa(CPreferenceDisplay* self)
	{
		UpdateControls(self);
	}

	/// <summary>
	/// Each of these handlers stores a fixed type number and then refreshes the controls, so the
	/// controls always reflect the value just set.
	/// </summary>
	internal static void OnRelReflType1(CPreferenceDisplay* self)
	{
		SetRelReflType(self, 1);
		UpdateControls(self);
	}

	internal static void OnRelReflType2(CPreferenceDisplay* self)
	{
		SetRelReflType(self, 2);
		UpdateControls(self);
	}

	internal static void OnRelReflType3(CPreferenceDisplay* self)
	{
		SetRelReflType(self, 3);
		UpdateControls(self);
	}

	internal static void OnRelReflType4(CPreferenceDisplay* self)
	{
		SetRelReflType(self, 4);
		UpdateControls(self);
	}

	internal static void OnAbsReflType0(CPreferenceDisplay* self)
	{
		SetAbsReflType(self, 0);
		UpdateControls(self);
	}

	internal static void OnAbsReflType1(CPreferenceDisplay* self)
	{
		SetAbsReflType(self, 1);
		UpdateControls(self);
	}

	internal static void OnAbsReflType2(CPreferenceDisplay* self)
	{
		SetAbsReflType(self, 2);
		UpdateControls(self);
	}

	internal static void OnAbsReflType3(CPreferenceDisplay* self)
	{
		SetAbsReflType(self, 3);
		UpdateControls(self);
	}

	internal static void OnAbsReflType4(CPreferenceDisplay* self)
	{
		SetAbsReflType(self, 4);
		UpdateControls(self);
	}

	internal static void OnAbsReflType5(CPreferenceDisplay* self)
	{
		SetAbsReflType(self, 5);
		UpdateControls(self);
	}

	/// <summary>
	/// Only NewMode flips to RefMode, and any other current value becomes NewMode. When the result
	/// is not NewMode, both reflection types are reset to Point before UpdateControls runs, so the
	/// controls show the reset values.
	/// </summary>
	internal static void OnToggleReflMode(CPreferenceDisplay* self)
	{
		self->m_ReflMode = (self->m_ReflMode == ReflMode.NewMode) ? ReflMode.RefMode : ReflMode.NewMode;
		if (self->m_ReflMode != ReflMode.NewMode)
		{
			self->m_RelReflType = ReflType.Point;
			self->m_AbsReflType = ReflType.Point;
		}
		UpdateControls(self);
	}

	internal unsafe static void ShowControls(CPreferenceDisplay* self, int nState, int nCount, int* pnIds)
	{
		// Walks pnIds from the last id to the first, passing nState to each control's window found
		// through GetDlgItem; nCount 0 or below does nothing.
		while (--nCount >= 0)
		{
			ShowWindow(GetDlgItem((CWnd*)self, pnIds[nCount]), nState);
		}
	}

	internal unsafe static int GetPos(CSpinButtonCtrl* self)
	{
		return SendMessage(*(int*)((nint)self + 32), UDM_GETPOS, 0u, 0);
	}

	internal unsafe static int SetPos(CSpinButtonCtrl* self, int nPos)
	{
		// nPos is sent as its low 16 bits, and the low 16 bits of the reply are sign-extended
		// through short. A reply of 65535 therefore comes back as -1.
		return (short)(SendMessage(*(int*)((nint)self + 32), UDM_SETPOS, 0u, (ushort)(nPos & 0xFFFF)) & 0xFFFF);
	}

	internal static CRuntimeClass* GetPreferenceLanguageRuntimeClass()
	{
		return GetPropertyPageRuntimeClass();
	}

	internal static void DoDataExchange(CPreferenceLanguage* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
		DDX_CBIndex(pDX, 1408, &self->m_nPMLanguageIndex);
		DDX_CBIndex(pDX, 1210, &self->m_nPrintLanguageIndex);
	}

	internal static AFX_MSGMAP* GetMessageMap(CPreferenceLanguage* self)
	{
		return GetPreferenceLanguageMessageMap();
	}

	/// <summary>
	/// nStartAfter is reinterpreted as uint, so -1 is passed as 0xFFFFFFFF.
	/// </summary>
	internal unsafe static int SelectString(CComboBox* self, int nStartAfter, char* lpszString)
	{
		return SendMessage(*(int*)((nint)self + 32), CB_SELECTSTRING, (uint)nStartAfter, lpszString);
	}

	internal static CRuntimeClass* GetPreferenceP6PMTRuntimeClass()
	{
		return GetPropertyPageRuntimeClass();
	}

	/// <summary>
	/// The radio group's m_nDecimalPlaces is zero-based, so the setting is stored here minus one
	/// and GetP6DBDecimalPlaces adds the one back. Example: 2 places is stored as radio index 1.
	/// </summary>
	internal static void SetP6DBDecimalPlaces(CPreferenceP6PMT* self, int nP6DBDecimalPlaces)
	{
		self->m_nDecimalPlaces = nP6DBDecimalPlaces - 1;
	}

	internal static int GetP6DBDecimalPlaces(CPreferenceP6PMT* self)
	{
		return self->m_nDecimalPlaces + 1;
	}

	internal static void SetP6ShowReferences(CPreferenceP6PMT* self, int bP6ShowReferences)
	{
		self->m_nShowReferences = bP6ShowReferences;
	}

	internal static int GetP6ShowReferences(CPreferenceP6PMT* self)
	{
		return self->m_nShowReferences;
	}

	/// <summary>
	/// The radio group whose first button is 1132 gives a zero-based index, which
	/// SetP6DBDecimalPlaces and GetP6DBDecimalPlaces shift by one.
	/// </summary>
	internal static void DoDataExchange(CPreferenceP6PMT* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
		DDX_Radio(pDX, 1132, &self->m_nDecimalPlaces);
		DDX_Check(pDX, 1135, &self->m_nShowReferences);
	}

	internal static AFX_MSGMAP* GetMessageMap(CPreferenceP6PMT* self)
	{
		return GetPreferenceP6PMTMessageMap();
	}

	internal static CRuntimeClass* GetPreferencesAnalysisRuntimeClass()
	{
		return GetPropertyPageRuntimeClass();
	}

	/// <summary>
	/// Each DDV check sits right after its DDX_Text so that a range failure is reported against
	/// that control. The allowed ranges are 1 to 10 for m_nEELforORL, -70 to -10 for m_dAttProgThr
	/// and 1 to 99 for m_nRefMaxCorrectn.
	/// </summary>
	internal static void DoDataExchange(CPreferencesAnalysis* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
		DDX_Control(pDX, 1144, (CWnd*)&self->m_wndSpinDECIMALS);
		DDX_Control(pDX, 1142, (CWnd*)&self->m_wndSpinSATUREEL);
		DDX_Control(pDX, 1146, (CWnd*)&self->m_wndSpinSATURBEL);
		DDX_Control(pDX, 1148, (CWnd*)&self->m_wndSpinACQ);
		DDX_Control(pDX, 1145, (CWnd*)&self->m_wndSpinSELECT);
		DDX_Control(pDX, 1143, (CWnd*)&self->m_wndSpinMEASDIST);
		DDX_Control(pDX, 1147, (CWnd*)&self->m_wndSpinSMPEXT);
		DDX_Control(pDX, 1149, (CWnd*)&self->m_wndSpinSMPRING);
		DDX_Radio(pDX, 1136, &self->m_nAnalysisMethod);
		DDX_Radio(pDX, 1241, &self->m_nEELThreshold);
		DDX_Check(pDX, 1138, &self->m_bSplitFiber);
		DDX_Check(pDX, 1139, &self->m_bSorOutput);
		DDX_Check(pDX, 1140, &self->m_nCopySuppliedSORFilesToProjectFolder);
		DDX_Text(pDX, 1364, &self->m_nEELforORL);
		DDV_MinMaxInt(pDX, self->m_nEELforORL, 1, 10);
		DDX_Text(pDX, 1366, &self->m_dAttProgThr);
		DDV_MinMaxDouble(pDX, &self->m_dAttProgThr, -70.0, -10.0);
		DDX_Text(pDX, 1529, &self->m_nRefMaxCorrectn);
		DDV_MinMaxInt(pDX, self->m_nRefMaxCorrectn, 1, 99);
		DDX_Check(pDX, 1134, &self->m_nOutLevel);
	}

	internal static AFX_MSGMAP* GetMessageMap(CPreferencesAnalysis* self)
	{
		return GetPreferencesAnalysisMessageMap();
	}

	/// <summary>
	/// Only the SELECT, MEASDIST, SMPEXT and SMPRING spins are copied here, each truncated to
	/// short. This is done before the base OnOK.
	/// </summary>
	internal unsafe static void OnOK(CPreferencesAnalysis* self)
	{
		self->m_nSelect = (short)GetPos(&self->m_wndSpinSELECT);
		self->m_nMeasDist = (short)GetPos(&self->m_wndSpinMEASDIST);
		self->m_nSmpExt = (short)GetPos(&self->m_wndSpinSMPEXT);
		self->m_nSmpRing = (short)GetPos(&self->m_wndSpinSMPRING);
		OnOK((CPropertyPage*)self);
	}

	internal static void hrj(CPreferencesAnalysis* self)
	{
		self->m_ReflMode = 1;
	}

	internal static void hrk(CPreferencesAnalysis* self)
	{
		self->m_ReflMode = 1;
	}

	internal static CRuntimeClass* GetPreferencesDialogRuntimeClass()
	{
		return GetPropertySheetRuntimeClass();
	}

	/// <summary>
	/// The setters below only store their argument. None of them checks the range or the value.
	/// </summary>
	internal static void SetPmLanguage(CPreferencesDialog* self, int nLanguage)
	{
		self->m_nPmLanguage = nLanguage;
	}

	internal static void SetEELPowerThreshold(CPreferencesDialog* self, int nThreshold)
	{
		self->m_nEELPowerThreshold = nThreshold;
	}

	internal static void SetEELLossThreshold(CPreferencesDialog* self, int nThreshold)
	{
		self->m_nEELLossThreshold = nThreshold;
	}

	internal static void SetBreakPowerThreshold(CPreferencesDialog* self, int nThreshold)
	{
		self->m_nBreakPowerThreshold = nThreshold;
	}

	internal static void SetBreakLossThreshold(CPreferencesDialog* self, int nThreshold)
	{
		self->m_nBreakLossThreshold = nThreshold;
	}

	internal static void SetLossSpliceThreshold(CPreferencesDialog* self, int nLoss)
	{
		self->m_nLossSpliceThreshold = nLoss;
	}

	internal static void SetReflCalcManual(CPreferencesDialog* self, int bReflCalcManual)
	{
		self->m_bReflCalcManual = bReflCalcManual;
	}

	internal static void SetORLRelOrigin(CPreferencesDialog* self, int bORLRelOrigin)
	{
		self->m_bORLRelOrigin = bORLRelOrigin;
	}

	internal static void SetAddStartConnEE(CPreferencesDialog* self, int bAddStartConnEE)
	{
		self->m_bAddStartConnEE = bAddStartConnEE;
	}

	internal static void SetAddEndConnEE(CPreferencesDialog* self, int bAddEndConnEE)
	{
		self->m_bAddEndConnEE = bAddEndConnEE;
	}

	internal static void SetEndNthReflON(CPreferencesDialog* self, int bEndNthReflON)
	{
		self->m_bEndNthReflON = bEndNthReflON;
	}

	internal static void SetEndNthReflCnt(CPreferencesDialog* self, int nEndNthReflCnt)
	{
		self->m_nEndNthReflCnt = nEndNthReflCnt;
	}

	internal static void SetEndNthReflThres(CPreferencesDialog* self, double dEndNthReflThres)
	{
		self->m_dEndNthReflThres = dEndNthReflThres;
	}

	internal static void SetEndNthBreakON(CPreferencesDialog* self, int bEndNthBreakON)
	{
		self->m_bEndNthBreakON = bEndNthBreakON;
	}

	internal static void SetEndNthBreakCnt(CPreferencesDialog* self, int nEndNthBreakCnt)
	{
		self->m_nEndNthBreakCnt = nEndNthBreakCnt;
	}

	internal static void SetTimeFormat(CPreferencesDialog* self, TimeFormat timeFormat)
	{
		self->m_TimeFormat = timeFormat;
	}

	internal static void SetDateFormat(CPreferencesDialog* self, DateFormat dateFormat)
	{
		self->m_DateFormat = dateFormat;
	}

	internal static void SetSaveTracePrompt(CPreferencesDialog* self, int bSaveTracePrompt)
	{
		self->m_bSaveTracePrompt = bSaveTracePrompt;
	}

	internal static void SetEELForced(CPreferencesDialog* self, int bEELForced)
	{
		self->m_M9000bEELForced = bEELForced;
	}

	internal static void SetFOTAFontSize(CPreferencesDialog* self, int nSize)
	{
		self->m_nFOTAFontSize = nSize;
	}

	internal static void SetKeepPrimary(CPreferencesDialog* self, int bKeepPrimary)
	{
		self->m_bKeepPrimary = bKeepPrimary;
	}

	internal static void SetdBKm(CPreferencesDialog* self, int ndBKm)
	{
		self->m_ndBKm = ndBKm;
	}

	internal static void SetBackscatterLimit(CPreferencesDialog* self, double ddBKm)
	{
		self->m_dBackscatterLimit = ddBKm;
	}

	internal static AFX_MSGMAP* GetMessageMap(CPreferencesDialog* self)
	{
		return GetPreferencesDialogMessageMap();
	}

	/// <summary>
	/// Any base result other than -1 is returned as 0. For example, a base result of 5 gives 0.
	/// </summary>
	internal static int OnCreate(CPreferencesDialog* self, tagCREATESTRUCTW* lpCreateStruct)
	{
		return (OnCreate((CWnd*)self, lpCreateStruct) == -1) ? (-1) : 0;
	}

	internal static void hsw(CPreferencesDialog* self)
	{
	}

	/// <summary>
	/// Creation is handed to Default, so the window's default handling produces the result.
	/// </summary>
	internal static int OnCreate(CWnd* self, tagCREATESTRUCTW* lpCreateStruct)
	{
		return Default(self);
	}

	internal static CRuntimeClass* GetPreferencesTimeDateRuntimeClass()
	{
		return GetPropertyPageRuntimeClass();
	}

	internal static void DoDataExchange(CPreferencesTimeDate* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
		DDX_Radio(pDX, 1132, &self->m_wTimeFormat);
		DDX_Radio(pDX, 1135, &self->m_wDateFormat);
		DDX_Check(pDX, 1134, &self->m_wFileDateTime);
	}

	internal static AFX_MSGMAP* GetMessageMap(CPreferencesTimeDate* self)
	{
		return GetPreferencesTimeDateMessageMap();
	}

	/// <summary>
	/// m_nDateTimeFormat packs two flags: 2 means the second time format (m_wTimeFormat 1) and 1
	/// means file date/time. Values 0 to 3 cover every combination, and OnOK builds the same value
	/// back.
	/// </summary>
	internal static int OnInitDialog(CPreferencesTimeDate* self)
	{
		// These steps only set the flags to 1 and never clear them, so both fields must start at
		// 0. A stored value of 3 sets both flags, 2 sets only m_wTimeFormat, and 1 sets only
		// m_wFileDateTime.
		if (self->m_nDateTimeFormat > 1)
		{
			self->m_wTimeFormat = 1;
		}
		if (self->m_nDateTimeFormat % 2 != 0)
		{
			self->m_wFileDateTime = 1;
		}
		self->m_wDateFormat = self->m_nDateFormat;
		// The fields are set before the base init so that its data exchange loads them into the
		// controls. The page returns 1 whatever the base returns.
		OnInitDialog((CDialog*)self);
		return 1;
	}

	internal static void OnOK(CPreferencesTimeDate* self)
	{
		// m_wTimeFormat 1 with file date/time checked gives 2 + 1 = 3. m_wTimeFormat 0 with the
		// box unchecked gives 0.
		self->m_nDateTimeFormat = ((self->m_wTimeFormat == 1) ? 2 : 0);
		if (self->m_wFileDateTime != 0)
		{
			self->m_nDateTimeFormat = self->m_nDateTimeFormat + 1;
		}
		self->m_nDateFormat = self->m_wDateFormat;
		OnOK((CPropertyPage*)self);
	}

	internal static CRuntimeClass* GetPreferencesUnitsRuntimeClass()
	{
		return GetPropertyPageRuntimeClass();
	}

	internal static void DoDataExchange(CPreferencesUnits* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
		DDX_Radio(pDX, 1060, &self->m_fUnits);
	}

	internal static AFX_MSGMAP* GetMessageMap(CPreferencesUnits* self)
	{
		return GetPreferencesUnitsMessageMap();
	}

	/// <summary>
	/// Returns 1 whatever the base init returns.
	/// </summary>
	internal static int OnInitDialog(CPreferencesUnits* self)
	{
		OnInitDialog((CDialog*)self);
		return 1;
	}

	internal static CRuntimeClass* GetPrintViewPageRuntimeClass()
	{
		return GetPropertyPageRuntimeClass();
	}

	internal static void DoDataExchange(CPrintViewPage* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
		DDX_Check(pDX, 1149, &self->m_nPrintVDeviceOnly);
		DDX_Check(pDX, 1153, &self->m_nPrintVProjectFolderOnly);
		DDX_Check(pDX, 1152, &self->m_nPrintVTransparOnly);
		DDX_Check(pDX, 1150, &self->m_nPrintVOutputFormat);
		DDX_Radio(pDX, 1157, &self->m_nPrintVGridOptions);
		DDX_Check(pDX, 1151, &self->m_nPrintVIncludeGraph);
		DDX_Radio(pDX, 1155, &self->m_nPrintVPlotOptions);
	}

	internal static AFX_MSGMAP* GetMessageMap(CPrintViewPage* self)
	{
		return GetPrintViewPageMessageMap();
	}

	internal static int OnSetActive(CPrintViewPage* self)
	{
		return OnSetActive((CPropertyPage*)self);
	}

	internal static void DoDataExchange(CPrintWhatDlg* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
		DDX_Radio(pDX, 1170, &self->m_nPrintFormat);
		DDX_Text(pDX, 1299, &self->m_dPlotStart);
		DDV_MinMaxDouble(pDX, &self->m_dPlotStart, 0.0, 6.0);
		DDX_Text(pDX, 1300, &self->m_dPlotEnd);
		DDV_MinMaxDouble(pDX, &self->m_dPlotEnd, 0.0, 4.0);
		DDX_Text(pDX, 1373, &self->m_sPrintSuppl);
		DDX_Text(pDX, 1370, &self->m_sPrintUser);
		DDX_Text(pDX, 1371, &self->m_sCreationDate);
		DDX_Text(pDX, 1372, &self->m_sModificationDate);
		DDX_Check(pDX, 1134, &self->m_nbShowLossRef);
	}

	internal static void SetPrintFormat(CPrintWhatDlg* self, int nFormat)
	{
		self->m_nPrintFormat = nFormat;
	}

	internal static int GetPrintFormat(CPrintWhatDlg* self)
	{
		return self->m_nPrintFormat;
	}

	/// <summary>
	/// Each panel number 0 to 4 fills its own slot with a fixed control id. Any other number is
	/// ignored, and nothing here clears a slot once it is set.
	/// </summary>
	internal static void HidePanel(CPrintWhatDlg* self, int nPanel)
	{
		switch (nPanel)
		{
		case 0:
			self->m_nPnl[0] = 1170;
			break;
		case 1:
			self->m_nPnl[1] = 1143;
			break;
		case 2:
			self->m_nPnl[2] = 1144;
			break;
		case 3:
			self->m_nPnl[3] = 1133;
			break;
		case 4:
			self->m_nPnl[4] = 1132;
			break;
		}
	}

	internal static AFX_MSGMAP* GetMessageMap(CPrintWhatDlg* self)
	{
		return GetPrintWhatDlgMessageMap();
	}

	internal static void OnOK(CPrintWhatDlg* self)
	{
		OnOK((CDialog*)self);
	}

	/// <summary>
	/// Any panel slot set by HidePanel gets GetDlgItem and ShowWindow with state 0 once the base dialog init has run;
	/// slots still 0 are skipped.
	/// </summary>
	internal static int OnInitDialog(CPrintWhatDlg* self)
	{
		OnInitDialog((CDialog*)self);
		for (int index = 0; index < 5; index++)
		{
			if (self->m_nPnl[index] != 0)
			{
				ShowWindow(GetDlgItem((CWnd*)self, self->m_nPnl[index]), SW_HIDE);
			}
		}
		return 1;
	}

	internal static void huv(CPurchaseDlg* self)
	{
		Destruct((CDialog*)self);
	}

	internal static void huw(CPurchaseDlg* self, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)self, pDX);
	}

	internal static AFX_MSGMAP* hux(CPurchaseDlg* self)
	{
		return huy();
	}

	internal static int GetObject(void* hObject, int cbBuffer, void* pv)
	{
		return GetObjectW(hObject, cbBuffer, pv);
	}

	internal unsafe static int GetLogFont(CFont* self, tagLOGFONTW* pLogFont)
	{
		// The GDI handle is read from byte offset 4 of the CFont. The size 92 equals the byte size
		// of LOGFONTW: five 4-byte LONGs, eight bytes and 32 wide characters.
		return GetObject((void*)*(int*)((nint)self + 4), 92, (void*)pLogFont);
	}

	internal static void OnPrepareDC(CReportBase* self, CDC* pDC, CPrintInfo* pInfo)
	{
		// Printing continues while the current page is at most the page count, and the two are
		// compared as unsigned values. For example, page 3 of 2 stops printing.
		pInfo->m_bContinuePrinting = ((uint)pInfo->m_nCurPage <= (uint)self->m_nPageCount) ? 1 : 0;
	}

	internal static void hvg(CReportBase* self, CDC* pDC, CPrintInfo* pInfo)
	{
	}

	internal static void SetSelectedTraces(CReportBase* self, CTrcElementPtrList* pSelectedTraces)
	{
		self->m_pSelectedTraces = pSelectedTraces;
	}

	/// <summary>
	/// The percentage is applied to each field separately with integer division, so truncation adds
	/// up. Two fields of length 15 at 50% give 7 + 7 = 14, not 15. With nFields 0 the width is 0.
	/// </summary>
	internal static int GetTableWidth(CReportBase* self, int nFields, TABLE_FIELD_DEF* pFields)
	{
		int width = 0;
		for (int index = 0; index < nFields; index++)
		{
			width += pFields[index].nLen * self->m_nCurrentLeftMarginPct / 100;
		}
		return width;
	}

	/// <summary>
	/// The result is how many table lines go into the section. When the table does not fit, it
	/// takes the smaller of the section size and the table minus the orphan lines, and drops to 0
	/// if that is under nWidowLines. Section 10, table 12, orphans 5, widows 3 gives 7. Section 2,
	/// table 30, widows 3 gives 0. Section 40, table 30 gives 30.
	/// </summary>
	internal static int FitTableLines(CReportBase* self, int nSectionLines, int nTableLines, int nWidowLines, int nOrphanLines)
	{
		if (nSectionLines < nTableLines)
		{
			int lines = ((nTableLines - nOrphanLines < nSectionLines) ? (nTableLines - nOrphanLines) : nSectionLines);
			nSectionLines = lines;
			if (nSectionLines < nWidowLines)
			{
				nSectionLines = 0;
			}
		}
		else
		{
			nSectionLines = nTableLines;
		}
		return nSectionLines;
	}

	/// <summary>
	/// Counts the page-start records added by AddPageStart.
	/// </summary>
	internal static int GetPageIndexCount(CReportBase* self)
	{
		return GetCount((CPtrList*)&self->m_PageIndexList);
	}

	/// <summary>
	/// Appends a 20-byte record of five ints for the next page start; GetPageStart reads them back in the
	/// same order, so both must keep that layout.
	/// </summary>
	internal static void AddPageStart(CReportBase* self, int nTraceIndex, int nVar1, int nVar2, int nVar3, int nVar4)
	{
		SReportPageStart* pageStart = (SReportPageStart*)@new(20u);
		int* values = (int*)pageStart;
		values[0] = nTraceIndex;
		values[1] = nVar1;
		values[2] = nVar2;
		values[3] = nVar3;
		values[4] = nVar4;
		AddTail((CPageStartPtrListBase*)&self->m_PageIndexList, pageStart);
	}

	internal static void GetPageStart(CReportBase* self, int nPageNum, int* nTraceIndex, int* nVar1, int* nVar2, int* nVar3, int* nVar4)
	{
		// Page numbers are one-based. Zero or a negative number becomes int.MaxValue, whose index
		// lies far past any list length, so it takes the not-found branch.
		if (nPageNum <= 0)
		{
			nPageNum = int.MaxValue;
		}
		__POSITION* position = FindIndex((CPtrList*)&self->m_PageIndexList, nPageNum - 1);
		// When no record exists, the trace index comes back as -1 and the four other values as 0.
		if (position == null)
		{
			*nTraceIndex = -1;
			*nVar4 = 0;
			*nVar3 = 0;
			*nVar2 = 0;
			*nVar1 = 0;
		}
		else
		{
			SReportPageStart* pageStart = *GetAt((CPageStartPtrList*)&self->m_PageIndexList, position);
			int* values = (int*)pageStart;
			*nTraceIndex = values[0];
			*nVar1 = values[1];
			*nVar2 = values[2];
			*nVar3 = values[3];
			*nVar4 = values[4];
		}
	}

	internal static void SetExportFile(CReportBase* self, _iobuf* pExportFile)
	{
		self->m_pExportFile = pExportFile;
	}

	/// <summary>
	/// The FileInfo is stored through Assign into the GCHandle slot of m_ExportFile, and GetTarget
	/// reads it back from that slot.
	/// </summary>
	internal static void SetExportFile(CReportBase* self, FileInfo pExportFile)
	{
		Assign((FileInfoRoot*)&self->m_ExportFile, pExportFile);
	}

	internal static void SetTestOnly(CReportBase* self, int bVal)
	{
		self->m_bTestOnly = bVal;
	}

	internal static void hvz(CReportBase* self)
	{
	}

	internal static void hwa(CReportBase* self)
	{
	}

	internal static __POSITION* AddTail(CPageStartPtrListBase* self, SReportPageStart* newElement)
	{
		return AddTail((CPtrList*)self, (void*)newElement);
	}

	/// <summary>
	/// Returns the element at the current position and moves the position to the next node. A null
	/// position throws.
	/// </summary>
	internal static SReportPageStart** GetNext(CPageStartPtrList* self, __POSITION** rPosition)
	{
		return (SReportPageStart**)hwp((CPtrList*)self, rPosition);
	}

	internal static SReportPageStart** GetAt(CPageStartPtrList* self, __POSITION* position)
	{
		return (SReportPageStart**)GetAt((CPtrList*)self, position);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static FileInfoRoot* Assign(FileInfoRoot* self, FileInfo t)
	{
		// The FileInfoRoot's pointer-wide slot holds a GCHandle, and the FileInfo is stored as its Target;
		// GetTarget reads it back the same way. The handle must already be allocated.
		GCHandle handle = (GCHandle)new IntPtr(*(nint*)self);
		handle.Target = t;
		return self;
	}

	internal unsafe static void** GetAt(CPtrList* self, __POSITION* position)
	{
		CPtrList.CNode* node = (CPtrList.CNode*)position;
		if (node == null)
		{
			AfxThrowInvalidArgException();
		}
		// The element data sits 8 bytes into the CNode, after the two 4-byte links. A null
		// position throws.
		return (void**)((byte*)node + 8);
	}

	internal unsafe static void** hwp(CPtrList* self, __POSITION** rPosition)
	{
		// rPosition is advanced to the node's pNext before the element address is returned, so a
		// loop can keep calling this until the position is null.
		CPtrList.CNode* node = (CPtrList.CNode*)(*rPosition);
		if (node == null)
		{
			AfxThrowInvalidArgException();
		}
		*rPosition = (__POSITION*)node->pNext;
		return (void**)((byte*)node + 8);
	}

	/// <summary>
	/// Returns the first node as a position, which is null when the list is empty.
	/// </summary>
	internal unsafe static __POSITION* GetHeadPosition(CPtrList* self)
	{
		return (__POSITION*)self->m_pNodeHead;
	}

	/// <summary>
	/// The OnPrint overloads for the four report types all forward to the CReportBase version.
	/// </summary>
	internal static void OnPrint(CBDSL* self, CDC* pDC, CPrintInfo* pInfo)
	{
		OnPrint((CReportBase*)self, pDC, pInfo);
	}

	internal static void OnPrint(CTSUM* self, CDC* pDC, CPrintInfo* pInfo)
	{
		OnPrint((CReportBase*)self, pDC, pInfo);
	}

	internal static void OnPrint(CB1DSLS* self, CDC* pDC, CPrintInfo* pInfo)
	{
		OnPrint((CReportBase*)self, pDC, pInfo);
	}

	internal static void OnPrint(CFBRACPT* self, CDC* pDC, CPrintInfo* pInfo)
	{
		OnPrint((CReportBase*)self, pDC, pInfo);
	}

	/// <summary>
	/// Adds dValue to the stats only for traces after m_nThumbTraceIndex. The layout is a double
	/// sum at offset 0, an int count at offset 8, and doubles min at 16 and max at 24, matching
	/// InitSCMM.
	/// </summary>
	internal static void UpdateSCMM(CFBRACPT* self, double dValue, SCMM_DEF* sSCMM)
	{
		// The comparison is strict, so a trace whose index equals m_nThumbTraceIndex is not
		// counted. Starting from sum 0, count 0, min 1e9 and max -1e9, adding 3.5 gives sum 3.5,
		// count 1, min 3.5 and max 3.5.
		if (self->m_nTraceIndex > self->m_nThumbTraceIndex)
		{
			double* values = (double*)sSCMM;
			values[0] = values[0] + dValue;
			int* count = (int*)((byte*)sSCMM + 8);
			*count = *count + 1;
			double min = ((values[2] < dValue) ? values[2] : dValue);
			values[2] = min;
			double max = ((values[3] > dValue) ? values[3] : dValue);
			values[3] = max;
		}
	}

	/// <summary>
	/// Seeds the sum, count, min and max block. To get a true minimum and maximum, min should start
	/// above and max below any value later passed to UpdateSCMM.
	/// </summary>
	internal static void InitSCMM(SCMM_DEF* sSCMM, double dSum, int nCnt, double dMin, double dMax)
	{
		double* values = (double*)sSCMM;
		values[0] = dSum;
		int* count = (int*)((byte*)sSCMM + 8);
		*count = nCnt;
		values[2] = dMin;
		values[3] = dMax;
	}

	internal static void iad(CCONN* self)
	{
	}

	/// <summary>
	/// A null Target gives null. A Target that is not a FileInfo makes the cast throw
	/// InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static FileInfo GetTarget(FileInfoRoot* self)
	{
		return (FileInfo)((GCHandle)new IntPtr(*(nint*)self)).Target;
	}
}
