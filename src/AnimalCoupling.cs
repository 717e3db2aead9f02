/*
 * Runs the cat pairing screen and keeps its state in PlayerPrefs, so a pairing survives a restart.
 * SelectCat and CancelSelectCat fill or clear the two slots in iscoupling. SureCoupling and
 * CancelCoupling toggle the confirm panel, and StartCoupling saves both ids with a deadline twelve
 * hours ahead. ShowCouplingPanel reads that saved pairing back: it shows progress until the
 * deadline, or creates a kitten once the deadline has passed, while TimeCrunch creates the kitten
 * at once for 400 coins. HideBornPanel then refreshes the kitten items.
 */
using System;
using UnityEngine;

public class AnimalCoupling: MonoBehaviour {
    public GameObject mainPanel;
    public GameObject catCouplingPanel;
    public GameObject KittenBornPanel;
    public GameObject TimeCrunchPanel;
    public GameObject VideoPanel;
    public UISprite[] couplingCats;
    public UISprite[] bornCats;
    public UISprite bornKitten;
    public GameObject[] cancelCatButton;
    public GameObject[] catsItem;
    public GameObject[] couplingLove;
    public UIGrid selectGrid;
    public UIGrid couplingGrid;
    public GameObject couplingButton;
    public GameObject sureCouplingPanel;
    public GameObject couplingPanel;
    public GameObject downPanel;
    public UIProgressBar progressBar;
    /// <summary>
    /// Cat ids in the two pairing slots, where -1 means empty; SelectCat fills slot 0 before slot
    /// 1.
    /// </summary>
    public int[] iscoupling = new int[] { -1, -1 };
    public DogStoreItem[] Kittens;
    public void ShowCouplingPanel() {
        mainPanel.SetActive(false);
        for (int i = 0; i < catsItem.Length; i++) {
            // Each listed cat's pairing mark is reset to 0 on every opening, and a cat is offered
            // for choosing only when its StateDog flag is non-zero.
            PlayerPrefs.SetInt("CatState" + i, 0);//1,游戏中，0：可以添加,2:在偶配中
            if (PlayerPrefs.GetInt("StateDog_" + i, 0) == 0) {
                catsItem[i].SetActive(false);
            } else {
                catsItem[i].SetActive(true);
            }
        }
        couplingGrid.Reposition();
        for (int i = 0; i < cancelCatButton.Length; i++) {
            // Slot cancel buttons are offered only while no pairing is running.
            cancelCatButton[i].SetActive(PlayerPrefs.GetInt("IsCoupling", 0) == 0);
        }
        if (PlayerPrefs.GetInt("IsCoupling", 0) == 0) {
            catCouplingPanel.SetActive(true);
            downPanel.SetActive(true);
            couplingButton.SetActive(false);
            sureCouplingPanel.SetActive(false);
            couplingPanel.SetActive(false);
        } else {
            couplingButton.SetActive(false);
            downPanel.SetActive(false);
            sureCouplingPanel.SetActive(false);
            couplingPanel.SetActive(true);
            //读取存储id
            iscoupling[0] = PlayerPrefs.GetInt("IsCoupling0", -1);
            iscoupling[1] = PlayerPrefs.GetInt("IsCoupling1", -1);
            // StartCoupling saved this as DateTime.ToString text; a missing key defaults to the
            // current time, so the check below counts as due and a kitten is born.
            string str = PlayerPrefs.GetString("NextCouplingTime", DateTime.Now.ToString());
            if (DateTime.Now >= DateTime.Parse(str)) {
                PlayerPrefs.SetInt("IsCoupling", 0);
                KittenBornPanel.SetActive(true);
                // The parents' sprites are read from iscoupling before DeleteCouplingCat resets
                // the slots to -1.
                bornCats[0].spriteName = "Cat_" + iscoupling[0];
                bornCats[1].spriteName = "Cat_" + iscoupling[1];
                // BornKittenTag counts the kittens born so far, and the new id is that count plus
                // 12: a stored 0 becomes 1, and the kitten is Cat_12 with StateDog_12 set to 1.
                int bornkittenTag = PlayerPrefs.GetInt("BornKittenTag", 0);
                PlayerPrefs.SetInt("BornKittenTag", bornkittenTag + 1);
                bornkittenTag += 12;
                PlayerPrefs.SetInt("StateDog_" + bornkittenTag, 1);
                bornKitten.spriteName = "Cat_" + bornkittenTag;
                // As in TimeCrunch: the finished pair leaves the saved ids and both slots.
                PlayerPrefs.SetInt("IsCoupling0", -1);
                PlayerPrefs.SetInt("IsCoupling1", -1);
                DeleteCouplingCat(1);
                DeleteCouplingCat(0);
            } else {
                catCouplingPanel.SetActive(true);

                couplingCats[0].spriteName = "Cat_" + iscoupling[0];
                couplingCats[1].spriteName = "Cat_" + iscoupling[1];
                couplingCats[0].gameObject.SetActive(true);
                couplingCats[1].gameObject.SetActive(true);
                // Hours is only the whole-hour part of the time left, and the integer division
                // truncates before the float multiply: h = 6 gives 600 / 12 = 50, times 0.01 is
                // 0.5, so the bar reads 0.5; h = 11 gives 91, so the bar reads about 0.09.
                int h = (DateTime.Parse(str) - DateTime.Now).Hours;
                Debug.Log("h = " + h + "   progressBar.numberOfSteps = " + progressBar.numberOfSteps + "          " + h * 100 / 12 * 0.01f);
                progressBar.value = 1 - h * 100 / 12 * 0.01f;
            }
        }

    }
    public void CancelSelectCat(string tag) {
        // tag is the slot index, 0 or 1, sent as text; an already empty slot is left alone.
        int t = int.Parse(tag);
        if (iscoupling[t] != -1) {
            DeleteCouplingCat(t);
            couplingButton.SetActive(false);
        }
    }
    /// <summary>
    /// 配对
    /// </summary>
    public void SureCoupling() {
        // Locks the pair for confirmation by hiding the pair button, the lower panel and every
        // slot cancel button; CancelCoupling shows them again.
        couplingButton.SetActive(false);
        downPanel.SetActive(false);
        sureCouplingPanel.SetActive(true);
        for (int i = 0; i < cancelCatButton.Length; i++) {
            cancelCatButton[i].SetActive(false);
        }
    }
    public void CancelCoupling() {
        couplingButton.SetActive(true);
        downPanel.SetActive(true);
        sureCouplingPanel.SetActive(false);
        for (int i = 0; i < cancelCatButton.Length; i++) {
            cancelCatButton[i].SetActive(true);
        }
    }
    //开始配对
    public void StartCoupling() {
        // IsCoupling = 1 is what ShowCouplingPanel and CloseCoupling read as a running pairing,
        // and the ids and deadline stored here are read back on the next opening.
        couplingPanel.SetActive(true);
        sureCouplingPanel.SetActive(false);
        PlayerPrefs.SetInt("IsCoupling", 1);
        progressBar.value = 0;
        DateTime couplingTime = DateTime.Now + new TimeSpan(12, 0, 0);//配对时间

        PlayerPrefs.SetString("NextCouplingTime", couplingTime.ToString());
        PlayerPrefs.SetInt("IsCoupling0", iscoupling[0]);
        PlayerPrefs.SetInt("IsCoupling1", iscoupling[1]);
    }
    /// <summary>
    /// 取消
    /// </summary>
    public void CloseCoupling() {
        // Only an unstarted selection is released here, which returns its cats' marks to 0; a
        // running pairing keeps its slots and saved ids.
        if (PlayerPrefs.GetInt("IsCoupling", 0) == 0) {
            for (int t = 0; t < iscoupling.Length; t++) {
                if (iscoupling[t] != -1) {
                    DeleteCouplingCat(t);
                }
            }
        }
        catCouplingPanel.SetActive(false);
        mainPanel.SetActive(true);
    }
    /// <summary>
    /// Empties one slot by resetting that cat's mark to 0 and hiding its sprite and its love
    /// marker, which is indexed by the cat id rather than the slot.
    /// </summary>
    void DeleteCouplingCat(int _tag) {
        if (iscoupling[_tag] != -1) {
            PlayerPrefs.SetInt("CatState" + iscoupling[_tag], 0);
            couplingCats[_tag].spriteName = string.Empty;
            couplingCats[_tag].gameObject.SetActive(false);
            couplingLove[iscoupling[_tag]].gameObject.SetActive(false);

            iscoupling[_tag] = -1;
        }
    }
    public void SelectCat(string tag) {
        int t = int.Parse(tag);
        // Mark 2 means the cat already sits in a slot, so tapping it again takes it out; any other
        // mark puts it in the first free slot, and with both slots full the tap changes nothing.
        int state = PlayerPrefs.GetInt("CatState" + t, 0);
        if (state == 2) {  //在偶配中
            if (iscoupling[0] == t) {
                DeleteCouplingCat(0);
            } else if (iscoupling[1] == t) {
                DeleteCouplingCat(1);
            }
        } else {
            if (iscoupling[0] == -1 || iscoupling[1] == -1) {
                if (iscoupling[0] == -1) {
                    couplingCats[0].spriteName = "Cat_" + tag;
                    iscoupling[0] = t;
                    couplingCats[0].gameObject.SetActive(true);
                } else if (iscoupling[1] == -1) {
                    couplingCats[1].spriteName = "Cat_" + tag;
                    iscoupling[1] = t;
                    couplingCats[1].gameObject.SetActive(true);
                }
                PlayerPrefs.SetInt("CatState" + t, 2);
                couplingLove[t].SetActive(true);
            }
        }
        // The pair button follows the slots after every tap.
        if (iscoupling[0] != -1 && iscoupling[1] != -1) {
            couplingButton.SetActive(true);
        } else {
            couplingButton.SetActive(false);
        }
    }
    //时间加速
    public void TimeCrunch() {
        //price 400
        if (PlayerPrefsKey.GetGameCoins() >= 400) {
            // Runs the same birth steps as the timed path in ShowCouplingPanel; without enough
            // coins, only VideoPanel opens and the pairing keeps running.
            PlayerPrefsKey.AddGameCoins(-400);
            PlayerPrefs.SetInt("IsCoupling", 0);
            bornCats[0].spriteName = "Cat_" + iscoupling[0];
            bornCats[1].spriteName = "Cat_" + iscoupling[1];
            int bornkittenTag = PlayerPrefs.GetInt("BornKittenTag", 0);
            PlayerPrefs.SetInt("BornKittenTag", bornkittenTag + 1);
            bornkittenTag += 12;
            PlayerPrefs.SetInt("StateDog_" + bornkittenTag, 1);
            bornKitten.spriteName = "Cat_" + bornkittenTag;
            PlayerPrefs.SetInt("IsCoupling0", -1);
            PlayerPrefs.SetInt("IsCoupling1", -1);
            catCouplingPanel.SetActive(false);
            KittenBornPanel.SetActive(true);
            TimeCrunchPanel.SetActive(false);
            DeleteCouplingCat(1);
            DeleteCouplingCat(0);
        } else {
            //gamecoins not enos
            //show video coin
            VideoPanel.SetActive(true);
        }
    }
    public void ShowTimeCrunch() {
        TimeCrunchPanel.SetActive(true);
    }
    public void HideTimeCrunch() {
        TimeCrunchPanel.SetActive(false);
    }

    public void HideBornPanel() {
        KittenBornPanel.SetActive(false);
        mainPanel.SetActive(true);
        // Covers kitten ids 12 to 12 + Kittens.Length - 1 and refreshes each one whose flag reads
        // 1; a missing key also reads as 1.
        for (int i = 12; i < 12 + Kittens.Length; i++) {
            if (PlayerPrefs.GetInt("StateDog_" + i, 1) == 1) {
                Kittens[i - 12].UpdateUIState();
            }
        }
        selectGrid.Reposition();
    }
}
