using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
	internal static int hlr(CPowerMeterDoc* self)
	{
		return self->m_nElapsedTime;
	}

	internal static void hlw(CPowerMeterDoc* self, int nItemIndex, double* adItem)
	{
		VALUE_ITEM_IN_FILE* item = &self->m_VIIF[nItemIndex];
		for (int i = 0; i < 4; i++)
		{
			adItem[i] = -999.99;
		}
		// Slots 0 to 3 start at -999.99 and are filled only while hlq(self) reaches that slot's
		// index plus one and the item's matching flag field is non-zero, so a slot left at -999.99
		// means that value is absent.
		if (hlq(self) >= 1 && item->sPEe != 0)
		{
			*adItem = (double)item->fnPEVal;
		}
		if (hlq(self) >= 2 && item->sPEe_R != 0)
		{
			adItem[1] = (double)item->fnPEVal_R;
		}
		if (hlq(self) >= 3 && item->sPEe_L != 0)
		{
			adItem[2] = (double)item->fnPEVal_L;
		}
		if (hlq(self) >= 4 && item->sPEe_G != 0)
		{
			adItem[3] = (double)item->fnPEVal_G;
		}
		// When hlc(self) is non-zero the values go back as stored, with no 888.88 or -888.88
		// substitution.
		if (hlc(self) != 0)
		{
			return;
		}
		// A slot 0 value of exactly 0.0 is replaced by 888.88 when characteristics bits 0x8000,
		// 0x8 and 0x2 are all set, otherwise by -888.88 when 0x8000 and 0x8 are set; the 888.88
		// test comes first because its mask includes the other's bits.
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
		// Slot 1 is handled the same way with bits 0x8000, 0x4 and 0x1 for 888.88 and 0x8000 and
		// 0x4 for -888.88; any non-zero slot 1 value, -999.99 included, is kept.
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

	internal static long hly(tm* _Tm)
	{
		return _mktime64(_Tm);
	}

	internal static int hlz(CArchive* self)
	{
		int result;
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

	internal static CRuntimeClass* hmc()
	{
		return kdp();
	}

	internal static AFX_MSGMAP* hmi(CPowerMeterFrame* self)
	{
		return hmj();
	}

	internal static void hmn(CPMRPT* self, CPowerMeterDoc* pPMDoc)
	{
		self->m_pPMDoc = pPMDoc;
	}

	internal static CRuntimeClass* hmr()
	{
		return kir();
	}

	internal static void hmx(CPowerMeterView* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
		DDX_Text(pDX, 1316, &self->m_sCorrSuppl);
		DDX_Text(pDX, 1320, &self->m_sCorrSply);
		DDX_Text(pDX, 1315, &self->m_sATuniqueID);
		DDX_Text(pDX, 1317, &self->m_sDeviceSN);
		DDX_Text(pDX, 1319, &self->m_sDeviceCal);
		DDX_Text(pDX, 1318, &self->m_sDeviceName);
	}

	internal static AFX_MSGMAP* hmy(CPowerMeterView* self)
	{
		return hmz();
	}

	internal static void hna(CPowerMeterView* self, CView* pSender, int lHint, CObject* pHint)
	{
	}

	internal static void hnk(CPowerMeterView* self)
	{
		hnn(self, 1);
	}

	internal static void hnl(CPowerMeterView* self)
	{
		hnn(self, 0);
	}

	internal static void hnm(CPowerMeterView* self)
	{
		kij((CView*)self);
	}

	internal static int hno(CPowerMeterView* self, CPrintInfo* pInfo)
	{
		return kih((CView*)self, pInfo);
	}

	/// <summary>
	/// Always runs the destructor; the object's memory is freed only when flag bit 1 is set.
	/// </summary>
	internal static void* hnw(CReportBase* self, uint flags)
	{
		hah(self);
		if ((flags & 1) != 0)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	internal static void hog(CPMRPT* self)
	{
	}

	internal unsafe static int hoh(CListBox* self, int nIndex, uint cyItemHeight)
	{
		// Only the low 16 bits of the item height are sent.
		return SendMessage(*(int*)((nint)self + 32), LB_SETITEMHEIGHT, (uint)nIndex, (ushort)(cyItemHeight & 0xFFFFu));
	}

	internal unsafe static int hoi(CListBox* self, int nIndex)
	{
		return SendMessage(*(int*)((nint)self + 32), LB_GETITEMHEIGHT, (uint)nIndex, 0);
	}

	internal unsafe static CFont* hoj(CWnd* self)
	{
		return grn(SendMessage(*(int*)((nint)self + 32), WM_GETFONT, 0u, 0));
	}

	internal unsafe static void hok(CEdit* self, int nChars)
	{
		SendMessage(*(int*)((nint)self + 32), 197u, (uint)nChars, 0);
	}

	internal static CRuntimeClass* hoo()
	{
		return jzy();
	}

	internal static AFX_MSGMAP* hot(CPreferenceDisplay* self)
	{
		return hou();
	}

	internal unsafe static void how(CPreferenceDisplay* self)
	{
		// Reads the spin position into a short before the base OnOK stores the page, so a larger
		// position would be cut down to 16 bits.
		self->m_nGraphPoints = (short)hpq(&self->m_ctrlPointSpin);
		jzv((CPropertyPage*)self);
	}

	internal static void hoy(CPreferenceDisplay* self)
	{
		hpo(self);
	}

	internal static void hoz(CPreferenceDisplay* self)
	{
		hpo(self);
	}

	internal static void hpa(CPreferenceDisplay* self)
	{
		hpo(self);
	}

	internal static void hpb(CPreferenceDisplay* self)
	{
		hpm(self, 1);
		hpo(self);
	}

	internal static void hpc(CPreferenceDisplay* self)
	{
		hpm(self, 2);
		hpo(self);
	}

	internal static void hpd(CPreferenceDisplay* self)
	{
		hpm(self, 3);
		hpo(self);
	}

	internal static void hpe(CPreferenceDisplay* self)
	{
		hpm(self, 4);
		hpo(self);
	}

	internal static void hpf(CPreferenceDisplay* self)
	{
		hpn(self, 0);
		hpo(self);
	}

	internal static void hpg(CPreferenceDisplay* self)
	{
		hpn(self, 1);
		hpo(self);
	}

	internal static void hph(CPreferenceDisplay* self)
	{
		hpn(self, 2);
		hpo(self);
	}

	internal static void hpi(CPreferenceDisplay* self)
	{
		hpn(self, 3);
		hpo(self);
	}

	internal static void hpj(CPreferenceDisplay* self)
	{
		hpn(self, 4);
		hpo(self);
	}

	internal static void hpk(CPreferenceDisplay* self)
	{
		hpn(self, 5);
		hpo(self);
	}

	internal static void hpl(CPreferenceDisplay* self)
	{
		// Toggles between NewMode and RefMode. Leaving NewMode sets both reflectance types to
		// Point.
		self->m_ReflMode = (self->m_ReflMode == ReflMode.NewMode) ? ReflMode.RefMode : ReflMode.NewMode;
		if (self->m_ReflMode != ReflMode.NewMode)
		{
			self->m_RelReflType = ReflType.Point;
			self->m_AbsReflType = ReflType.Point;
		}
		hpo(self);
	}

	internal unsafe static void hpp(CPreferenceDisplay* self, int nState, int nCount, int* pnIds)
	{
		// Walks pnIds from the last id to the first, passing nState to each control's window found
		// through jzb; nCount 0 or below does nothing.
		while (--nCount >= 0)
		{
			jyz(jzb((CWnd*)self, pnIds[nCount]), nState);
		}
	}

	internal unsafe static int hpq(CSpinButtonCtrl* self)
	{
		return SendMessage(*(int*)((nint)self + 32), UDM_GETPOS, 0u, 0);
	}

	internal unsafe static int hpr(CSpinButtonCtrl* self, int nPos)
	{
		// The position is sent as a 16-bit value and the reply is masked and sign-extended to
		// short, so only -32768 to 32767 survive the round trip.
		return (short)(SendMessage(*(int*)((nint)self + 32), UDM_SETPOS, 0u, (ushort)(nPos & 0xFFFF)) & 0xFFFF);
	}

	internal static CRuntimeClass* hpt()
	{
		return jzy();
	}

	internal static void hpz(CPreferenceLanguage* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
		DDX_CBIndex(pDX, 1408, &self->m_nPMLanguageIndex);
		DDX_CBIndex(pDX, 1210, &self->m_nPrintLanguageIndex);
	}

	internal static AFX_MSGMAP* hqa(CPreferenceLanguage* self)
	{
		return hqb();
	}

	internal unsafe static int hqe(CComboBox* self, int nStartAfter, char* lpszString)
	{
		return SendMessage(*(int*)((nint)self + 32), CB_SELECTSTRING, (uint)nStartAfter, lpszString);
	}

	internal static CRuntimeClass* hqg()
	{
		return jzy();
	}

	/// <summary>
	/// The radio group's m_nDecimalPlaces is zero-based, so the setting is stored here minus one
	/// and hqn adds the one back. Example: 2 places is stored as radio index 1.
	/// </summary>
	internal static void hqm(CPreferenceP6PMT* self, int nP6DBDecimalPlaces)
	{
		self->m_nDecimalPlaces = nP6DBDecimalPlaces - 1;
	}

	internal static int hqn(CPreferenceP6PMT* self)
	{
		return self->m_nDecimalPlaces + 1;
	}

	internal static void hqo(CPreferenceP6PMT* self, int bP6ShowReferences)
	{
		self->m_nShowReferences = bP6ShowReferences;
	}

	internal static int hqp(CPreferenceP6PMT* self)
	{
		return self->m_nShowReferences;
	}

	internal static void hqq(CPreferenceP6PMT* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
		DDX_Radio(pDX, 1132, &self->m_nDecimalPlaces);
		DDX_Check(pDX, 1135, &self->m_nShowReferences);
	}

	internal static AFX_MSGMAP* hqr(CPreferenceP6PMT* self)
	{
		return hqs();
	}

	internal static CRuntimeClass* hqu()
	{
		return jzy();
	}

	internal static void hra(CPreferencesAnalysis* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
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
		// The DDV checks apply only the ranges shown: EEL for ORL 1 to 10, attenuation threshold
		// -70 to -10, maximum reference correction 1 to 99.
		DDV_MinMaxInt(pDX, self->m_nEELforORL, 1, 10);
		DDX_Text(pDX, 1366, &self->m_dAttProgThr);
		DDV_MinMaxDouble(pDX, &self->m_dAttProgThr, -70.0, -10.0);
		DDX_Text(pDX, 1529, &self->m_nRefMaxCorrectn);
		DDV_MinMaxInt(pDX, self->m_nRefMaxCorrectn, 1, 99);
		DDX_Check(pDX, 1134, &self->m_nOutLevel);
	}

	internal static AFX_MSGMAP* hrb(CPreferencesAnalysis* self)
	{
		return hrc();
	}

	/// <summary>
	/// Copies the spin positions into the short fields before the base handler runs, so those
	/// values are taken from the controls even though DDX does not bind them.
	/// </summary>
	internal unsafe static void hri(CPreferencesAnalysis* self)
	{
		self->m_nSelect = (short)hpq(&self->m_wndSpinSELECT);
		self->m_nMeasDist = (short)hpq(&self->m_wndSpinMEASDIST);
		self->m_nSmpExt = (short)hpq(&self->m_wndSpinSMPEXT);
		self->m_nSmpRing = (short)hpq(&self->m_wndSpinSMPRING);
		jzv((CPropertyPage*)self);
	}

	internal static void hrj(CPreferencesAnalysis* self)
	{
		self->m_ReflMode = 1;
	}

	internal static void hrk(CPreferencesAnalysis* self)
	{
		self->m_ReflMode = 1;
	}

	internal static CRuntimeClass* hrl()
	{
		return kad();
	}

	internal static void hrr(CPreferencesDialog* self, int nLanguage)
	{
		self->m_nPmLanguage = nLanguage;
	}

	internal static void hrs(CPreferencesDialog* self, int nThreshold)
	{
		self->m_nEELPowerThreshold = nThreshold;
	}

	internal static void hrt(CPreferencesDialog* self, int nThreshold)
	{
		self->m_nEELLossThreshold = nThreshold;
	}

	internal static void hru(CPreferencesDialog* self, int nThreshold)
	{
		self->m_nBreakPowerThreshold = nThreshold;
	}

	internal static void hrv(CPreferencesDialog* self, int nThreshold)
	{
		self->m_nBreakLossThreshold = nThreshold;
	}

	internal static void hrw(CPreferencesDialog* self, int nLoss)
	{
		self->m_nLossSpliceThreshold = nLoss;
	}

	internal static void hrx(CPreferencesDialog* self, int bReflCalcManual)
	{
		self->m_bReflCalcManual = bReflCalcManual;
	}

	internal static void hry(CPreferencesDialog* self, int bORLRelOrigin)
	{
		self->m_bORLRelOrigin = bORLRelOrigin;
	}

	internal static void hrz(CPreferencesDialog* self, int bAddStartConnEE)
	{
		self->m_bAddStartConnEE = bAddStartConnEE;
	}

	internal static void hsa(CPreferencesDialog* self, int bAddEndConnEE)
	{
		self->m_bAddEndConnEE = bAddEndConnEE;
	}

	internal static void hsb(CPreferencesDialog* self, int bEndNthReflON)
	{
		self->m_bEndNthReflON = bEndNthReflON;
	}

	internal static void hsc(CPreferencesDialog* self, int nEndNthReflCnt)
	{
		self->m_nEndNthReflCnt = nEndNthReflCnt;
	}

	internal static void hsd(CPreferencesDialog* self, double dEndNthReflThres)
	{
		self->m_dEndNthReflThres = dEndNthReflThres;
	}

	internal static void hse(CPreferencesDialog* self, int bEndNthBreakON)
	{
		self->m_bEndNthBreakON = bEndNthBreakON;
	}

	internal static void hsf(CPreferencesDialog* self, int nEndNthBreakCnt)
	{
		self->m_nEndNthBreakCnt = nEndNthBreakCnt;
	}

	internal static void hsg(CPreferencesDialog* self, TimeFormat timeFormat)
	{
		self->m_TimeFormat = timeFormat;
	}

	internal static void hsh(CPreferencesDialog* self, DateFormat dateFormat)
	{
		self->m_DateFormat = dateFormat;
	}

	internal static void hsi(CPreferencesDialog* self, int bSaveTracePrompt)
	{
		self->m_bSaveTracePrompt = bSaveTracePrompt;
	}

	internal static void hsj(CPreferencesDialog* self, int bEELForced)
	{
		self->m_M9000bEELForced = bEELForced;
	}

	internal static void hsk(CPreferencesDialog* self, int nSize)
	{
		self->m_nFOTAFontSize = nSize;
	}

	internal static void hsl(CPreferencesDialog* self, int bKeepPrimary)
	{
		self->m_bKeepPrimary = bKeepPrimary;
	}

	internal static void hso(CPreferencesDialog* self, int ndBKm)
	{
		self->m_ndBKm = ndBKm;
	}

	internal static void hsp(CPreferencesDialog* self, double ddBKm)
	{
		self->m_dBackscatterLimit = ddBKm;
	}

	internal static AFX_MSGMAP* hss(CPreferencesDialog* self)
	{
		return hst();
	}

	internal static int hsv(CPreferencesDialog* self, tagCREATESTRUCTW* lpCreateStruct)
	{
		return (hsy((CWnd*)self, lpCreateStruct) == -1) ? (-1) : 0;
	}

	internal static void hsw(CPreferencesDialog* self)
	{
	}

	internal static int hsy(CWnd* self, tagCREATESTRUCTW* lpCreateStruct)
	{
		return ket(self);
	}

	internal static CRuntimeClass* hta()
	{
		return jzy();
	}

	internal static void htg(CPreferencesTimeDate* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
		DDX_Radio(pDX, 1132, &self->m_wTimeFormat);
		DDX_Radio(pDX, 1135, &self->m_wDateFormat);
		DDX_Check(pDX, 1134, &self->m_wFileDateTime);
	}

	internal static AFX_MSGMAP* hth(CPreferencesTimeDate* self)
	{
		return hti();
	}

	/// <summary>
	/// m_nDateTimeFormat packs two flags: 2 means the second time format (m_wTimeFormat 1) and 1
	/// means file date/time. Values 0 to 3 cover every combination, and htk builds the same value
	/// back.
	/// </summary>
	internal static int htj(CPreferencesTimeDate* self)
	{
		if (self->m_nDateTimeFormat > 1)
		{
			self->m_wTimeFormat = 1;
		}
		if (self->m_nDateTimeFormat % 2 != 0)
		{
			self->m_wFileDateTime = 1;
		}
		self->m_wDateFormat = self->m_nDateFormat;
		jxy((CDialog*)self);
		return 1;
	}

	/// <summary>
	/// Builds the packed value again: 2 for time format 1, plus 1 when the file date/time box is
	/// checked.
	/// </summary>
	internal static void htk(CPreferencesTimeDate* self)
	{
		self->m_nDateTimeFormat = ((self->m_wTimeFormat == 1) ? 2 : 0);
		if (self->m_wFileDateTime != 0)
		{
			self->m_nDateTimeFormat = self->m_nDateTimeFormat + 1;
		}
		self->m_nDateFormat = self->m_wDateFormat;
		jzv((CPropertyPage*)self);
	}

	internal static CRuntimeClass* htm()
	{
		return jzy();
	}

	internal static void hts(CPreferencesUnits* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
		DDX_Radio(pDX, 1060, &self->m_fUnits);
	}

	internal static AFX_MSGMAP* htt(CPreferencesUnits* self)
	{
		return htu();
	}

	internal static int htv(CPreferencesUnits* self)
	{
		jxy((CDialog*)self);
		return 1;
	}

	internal static CRuntimeClass* htx()
	{
		return jzy();
	}

	internal static void hud(CPrintViewPage* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
		DDX_Check(pDX, 1149, &self->m_nPrintVDeviceOnly);
		DDX_Check(pDX, 1153, &self->m_nPrintVProjectFolderOnly);
		DDX_Check(pDX, 1152, &self->m_nPrintVTransparOnly);
		DDX_Check(pDX, 1150, &self->m_nPrintVOutputFormat);
		DDX_Radio(pDX, 1157, &self->m_nPrintVGridOptions);
		DDX_Check(pDX, 1151, &self->m_nPrintVIncludeGraph);
		DDX_Radio(pDX, 1155, &self->m_nPrintVPlotOptions);
	}

	internal static AFX_MSGMAP* hue(CPrintViewPage* self)
	{
		return huf();
	}

	internal static int hug(CPrintViewPage* self)
	{
		return kkw((CPropertyPage*)self);
	}

	internal static void hul(CPrintWhatDlg* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
		DDX_Radio(pDX, 1170, &self->m_nPrintFormat);
		DDX_Text(pDX, 1299, &self->m_dPlotStart);
		// The plot start is allowed up to 6.0 but the plot end only up to 4.0; the two ranges are
		// checked separately, not against each other.
		DDV_MinMaxDouble(pDX, &self->m_dPlotStart, 0.0, 6.0);
		DDX_Text(pDX, 1300, &self->m_dPlotEnd);
		DDV_MinMaxDouble(pDX, &self->m_dPlotEnd, 0.0, 4.0);
		DDX_Text(pDX, 1373, &self->m_sPrintSuppl);
		DDX_Text(pDX, 1370, &self->m_sPrintUser);
		DDX_Text(pDX, 1371, &self->m_sCreationDate);
		DDX_Text(pDX, 1372, &self->m_sModificationDate);
		DDX_Check(pDX, 1134, &self->m_nbShowLossRef);
	}

	internal static void hum(CPrintWhatDlg* self, int nFormat)
	{
		self->m_nPrintFormat = nFormat;
	}

	internal static int hun(CPrintWhatDlg* self)
	{
		return self->m_nPrintFormat;
	}

	/// <summary>
	/// Each panel index maps to its own fixed control id. An index outside 0 to 4 changes nothing.
	/// </summary>
	internal static void huo(CPrintWhatDlg* self, int nPanel)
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

	internal static AFX_MSGMAP* hup(CPrintWhatDlg* self)
	{
		return huq();
	}

	internal static void hur(CPrintWhatDlg* self)
	{
		jxv((CDialog*)self);
	}

	/// <summary>
	/// Any panel slot set by huo gets jzb and jyz with state 0 once the base dialog init has run;
	/// slots still 0 are skipped.
	/// </summary>
	internal static int hus(CPrintWhatDlg* self)
	{
		jxy((CDialog*)self);
		for (int index = 0; index < 5; index++)
		{
			if (self->m_nPnl[index] != 0)
			{
				jyz(jzb((CWnd*)self, self->m_nPnl[index]), 0);
			}
		}
		return 1;
	}

	internal static void huv(CPurchaseDlg* self)
	{
		jyh((CDialog*)self);
	}

	internal static void huw(CPurchaseDlg* self, CDataExchange* pDX)
	{
		fxn((CWnd*)self, pDX);
	}

	internal static AFX_MSGMAP* hux(CPurchaseDlg* self)
	{
		return huy();
	}

	internal static int GetObject(void* hObject, int cbBuffer, void* pv)
	{
		return GetObjectW(hObject, cbBuffer, pv);
	}

	internal unsafe static int hva(CFont* self, tagLOGFONTW* pLogFont)
	{
		return GetObject((void*)*(int*)((nint)self + 4), 92, (void*)pLogFont);
	}

	internal static void hvf(CReportBase* self, CDC* pDC, CPrintInfo* pInfo)
	{
		// The unsigned compare stops printing once m_nCurPage passes m_nPageCount; a negative page
		// count turned unsigned becomes very large, so printing would not stop.
		pInfo->m_bContinuePrinting = ((uint)pInfo->m_nCurPage <= (uint)self->m_nPageCount) ? 1 : 0;
	}

	internal static void hvg(CReportBase* self, CDC* pDC, CPrintInfo* pInfo)
	{
	}

	internal static void hvm(CReportBase* self, CTrcElementPtrList* pSelectedTraces)
	{
		self->m_pSelectedTraces = pSelectedTraces;
	}

	/// <summary>
	/// Each field's nLen is scaled by m_nCurrentLeftMarginPct percent with integer division per
	/// field, so remainders are dropped one field at a time. Example: lengths 15 and 15 at 50
	/// percent give 7 + 7 = 14, not 15.
	/// </summary>
	internal static int hvo(CReportBase* self, int nFields, TABLE_FIELD_DEF* pFields)
	{
		int width = 0;
		for (int index = 0; index < nFields; index++)
		{
			width += pFields[index].nLen * self->m_nCurrentLeftMarginPct / 100;
		}
		return width;
	}

	/// <summary>
	/// Returns how many table lines fit in the section. If the whole table fits, all nTableLines
	/// are used. Otherwise the count is limited to nTableLines minus nOrphanLines, so at least that
	/// many lines move on together, and it drops to 0 when fewer than nWidowLines would remain.
	/// Example: section 10, table 12, orphan 3, widow 4 gives min(9, 10) = 9; with section 3 the
	/// result is 0.
	/// </summary>
	internal static int hvq(CReportBase* self, int nSectionLines, int nTableLines, int nWidowLines, int nOrphanLines)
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

	internal static int hvr(CReportBase* self)
	{
		return hkd((CPtrList*)&self->m_PageIndexList);
	}

	/// <summary>
	/// Appends a 20-byte record of five ints for the next page start; hvu reads them back in the
	/// same order, so both must keep that layout.
	/// </summary>
	internal static void hvt(CReportBase* self, int nTraceIndex, int nVar1, int nVar2, int nVar3, int nVar4)
	{
		SReportPageStart* pageStart = (SReportPageStart*)@new(20u);
		int* values = (int*)pageStart;
		values[0] = nTraceIndex;
		values[1] = nVar1;
		values[2] = nVar2;
		values[3] = nVar3;
		values[4] = nVar4;
		hwk((CPageStartPtrListBase*)&self->m_PageIndexList, pageStart);
	}

	/// <summary>
	/// Page numbers start at 1. Zero or a negative number becomes int.MaxValue, which finds no
	/// entry, so the outputs are reset and nTraceIndex is -1.
	/// </summary>
	internal static void hvu(CReportBase* self, int nPageNum, int* nTraceIndex, int* nVar1, int* nVar2, int* nVar3, int* nVar4)
	{
		if (nPageNum <= 0)
		{
			nPageNum = int.MaxValue;
		}
		__POSITION* position = kkz((CPtrList*)&self->m_PageIndexList, nPageNum - 1);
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
			SReportPageStart* pageStart = *hwm((CPageStartPtrList*)&self->m_PageIndexList, position);
			int* values = (int*)pageStart;
			*nTraceIndex = values[0];
			*nVar1 = values[1];
			*nVar2 = values[2];
			*nVar3 = values[3];
			*nVar4 = values[4];
		}
	}

	internal static void hvv(CReportBase* self, _iobuf* pExportFile)
	{
		self->m_pExportFile = pExportFile;
	}

	internal static void hvw(CReportBase* self, FileInfo pExportFile)
	{
		hwn((FileInfoRoot*)&self->m_ExportFile, pExportFile);
	}

	internal static void hvx(CReportBase* self, int bVal)
	{
		self->m_bTestOnly = bVal;
	}

	internal static void hvz(CReportBase* self)
	{
	}

	internal static void hwa(CReportBase* self)
	{
	}

	internal static __POSITION* hwk(CPageStartPtrListBase* self, SReportPageStart* newElement)
	{
		return kky((CPtrList*)self, (void*)newElement);
	}

	internal static SReportPageStart** hwl(CPageStartPtrList* self, __POSITION** rPosition)
	{
		return (SReportPageStart**)hwp((CPtrList*)self, rPosition);
	}

	internal static SReportPageStart** hwm(CPageStartPtrList* self, __POSITION* position)
	{
		return (SReportPageStart**)hwo((CPtrList*)self, position);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static FileInfoRoot* hwn(FileInfoRoot* self, FileInfo t)
	{
		// The FileInfoRoot's pointer-wide slot holds a GCHandle, and the FileInfo is stored as its Target;
		// iaf reads it back the same way. The handle must already be allocated.
		GCHandle handle = (GCHandle)new IntPtr(*(nint*)self);
		handle.Target = t;
		return self;
	}

	internal unsafe static void** hwo(CPtrList* self, __POSITION* position)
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

	/// <summary>
	/// Returns the element and moves rPosition to the next node, which is null after the last one.
	/// </summary>
	internal unsafe static void** hwp(CPtrList* self, __POSITION** rPosition)
	{
		CPtrList.CNode* node = (CPtrList.CNode*)(*rPosition);
		if (node == null)
		{
			AfxThrowInvalidArgException();
		}
		*rPosition = (__POSITION*)node->pNext;
		return (void**)((byte*)node + 8);
	}

	internal unsafe static __POSITION* hwq(CPtrList* self)
	{
		return (__POSITION*)self->m_pNodeHead;
	}

	internal static void hxb(CBDSL* self, CDC* pDC, CPrintInfo* pInfo)
	{
		hvh((CReportBase*)self, pDC, pInfo);
	}

	internal static void hxr(CTSUM* self, CDC* pDC, CPrintInfo* pInfo)
	{
		hvh((CReportBase*)self, pDC, pInfo);
	}

	internal static void hya(CB1DSLS* self, CDC* pDC, CPrintInfo* pInfo)
	{
		hvh((CReportBase*)self, pDC, pInfo);
	}

	internal static void hyv(CFBRACPT* self, CDC* pDC, CPrintInfo* pInfo)
	{
		hvh((CReportBase*)self, pDC, pInfo);
	}

	/// <summary>
	/// Adds dValue to the stats only for traces after m_nThumbTraceIndex. The layout is a double
	/// sum at offset 0, an int count at offset 8, and doubles min at 16 and max at 24, matching
	/// hze.
	/// </summary>
	internal static void hzd(CFBRACPT* self, double dValue, SCMM_DEF* sSCMM)
	{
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
	/// above and max below any value later passed to hzd.
	/// </summary>
	internal static void hze(SCMM_DEF* sSCMM, double dSum, int nCnt, double dMin, double dMax)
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

	[SecuritySafeCritical]
	internal unsafe static FileInfo iaf(FileInfoRoot* self)
	{
		return (FileInfo)((GCHandle)new IntPtr(*(nint*)self)).Target;
	}
}
