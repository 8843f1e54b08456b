/// <summary>
/// The program's members that Module1's preference, power meter and report routines and
/// Module1's view routines call.
/// </summary>
internal unsafe partial class Module1
{
    /// <summary>Non-zero when the document's values go back as stored (GetItemValues skips substitution).</summary>
    internal static int AreValuesRaw(CPowerMeterDoc* self)
    {
        return self->m_bRawValues;
    }

    /// <summary>How many values an item of the document holds, 1 to 4.</summary>
    internal static int GetValuesPerItem(CPowerMeterDoc* self)
    {
        return self->m_nValuesPerItem;
    }

    /// <summary>
    /// Steps the view's current item: 1 to the next, 0 to the previous; it does not go below
    /// the first item.
    /// </summary>
    internal static void StepItem(CPowerMeterView* self, int bNext)
    {
        if (bNext != 0)
        {
            self->m_nCurrentItem++;
        }
        else if (self->m_nCurrentItem > 0)
        {
            self->m_nCurrentItem--;
        }
    }

    /// <summary>Chooses the relative reflectance type (1 to 4).</summary>
    internal static void SetRelReflType(CPreferenceDisplay* self, int nType)
    {
        self->m_RelReflType = (ReflType)nType;
    }

    /// <summary>Chooses the absolute reflectance type (0 to 5).</summary>
    internal static void SetAbsReflType(CPreferenceDisplay* self, int nType)
    {
        self->m_AbsReflType = (ReflType)nType;
    }

    /// <summary>Refreshes the page's controls from its members (UpdateData without saving).</summary>
    internal static void UpdateControls(CPreferenceDisplay* self)
    {
        UpdateData((CWnd*)self, 0);
    }

    /// <summary>
    /// The reports' base destructor: frees the page start records that AddPageStart allocated and empties
    /// the page index.
    /// </summary>
    internal static void Destruct(CReportBase* self)
    {
        __POSITION* position = GetHeadPosition((CPtrList*)&self->m_PageIndexList);
        while (position != null)
        {
            delete((void*)*(int*)GetNext(&self->m_PageIndexList, &position));
        }
        RemoveAll((CPtrList*)&self->m_PageIndexList);
    }

    /// <summary>The reports' base print step: nothing of its own to draw.</summary>
    internal static void OnPrint(CReportBase* self, CDC* pDC, CPrintInfo* pInfo)
    {
    }

    /// <summary>Marks the event display in use (1) or not (0).</summary>
    internal static void SetInUse(CEventDisplay* self, int bInUse)
    {
        self->m_bInUse = bInUse;
    }

    /// <summary>
    /// The list views' one-time setup. Its image lists would be built from the program's
    /// bitmaps and icons, which are resources not in the first commit, so there is nothing to
    /// build and the setup succeeds.
    /// </summary>
    internal static int CreateImageLists(CTraceListView* view)
    {
        return 1;
    }

    /// <summary>Releases one of the view's trace bitmaps.</summary>
    internal static void DeleteTraceBitmap(CBitmap pBitmap)
    {
        pBitmap.DeleteObject();
    }
}
