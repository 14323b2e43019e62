/*
 * Shows one help page at a time inside a shared panel. currentPage records which page is open so
 * that ShowDerp can close it when the same page is asked for again.
 */
using UnityEngine;

public class DerpManager : MonoBehaviour
{
    public GameManager GM;

    public Transform derpPanel;
    public Transform currentPage;

    [Header("Help Pages")]
    public Transform adventurePage;
    public Transform combatPage;
    public Transform mapsPage;
    public Transform heroStatsPage;
    public Transform heroActivityPage;
    public Transform heroClassPage;
    public Transform heroBasicsPage;
    public Transform talentsPage;
    public Transform equipmentPage;
    public Transform prestigePage;

    public void HideDerpPanel()
    {
        if (currentPage != null)
        {
            currentPage.gameObject.SetActive(false);
        }
        currentPage = null;
        derpPanel.gameObject.SetActive(false);
    }

    public void ShowDerp(Transform page)
    {
        // This check has to come before HideDerpPanel, because hiding clears currentPage.
        bool sameAsShown = currentPage == page;
        HideDerpPanel();
        if (sameAsShown)
        {
            return; //asking for the open page again closes it
        }

        derpPanel.gameObject.SetActive(true);
        page.gameObject.SetActive(true);
        currentPage = page;
    }
}
