/*
 * Each frame, compares the user saved in PlayerPrefs under "CurrentUser" with
 * GlobalDataManager.CurrentUser and logs a warning for each mismatch. For coins and energy, the
 * saved value is copied into memory, and free lottery times are set to zero. For props, pets and
 * players, the freshly read copy is overwritten from memory instead. The check runs only once a
 * user exists and while GlobalDataManager.hehe is false, which GlobalFunctionManager.SaveUserInfo
 * sets after each save.
 */
using System;
using System.Linq;
using UnityEngine;

public class PreventCollapseManager : MonoBehaviour
{
	void Start () {
	    // Keeps this checker alive across scene loads so the comparison goes on for the whole
	    // session.
	    DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	    if(GlobalDataManager.CurrentUser == null)
        {
            return;
        }
        // While hehe is true the check is suspended; SaveUserInfo clears it after writing, when
        // the saved and in-memory users match again.
        if(GlobalDataManager.hehe)
        {
            return;
        }
        User currentUser;
        String currentUserInfo = GlobalFunctionManager.getLocalDataByKey("CurrentUser");
        // The full saved JSON is parsed again on every frame that reaches this point.
        currentUser = GlobalFunctionManager.GetCurrentUserInfo(currentUserInfo);
        if (currentUser == null)
        {
            return;
        }
        if(currentUser.CurrentUserCoin != GlobalDataManager.CurrentUser.CurrentUserCoin)
        {
            GlobalDataManager.CurrentUser.CurrentUserCoin = currentUser.CurrentUserCoin;
            Debug.Log("警告： user.CurrentUserCoin");
        }
        // Energy is compared after truncation to int and restored only when the in-memory value is
        // above 5; e.g. saved 3.0 and memory 4.7 give 3 and 4 but are left alone, while saved 5
        // and memory 7.2 reset memory to 5.
        if((int)currentUser.EnergyCount != (int)GlobalDataManager.CurrentUser.EnergyCount && (int)GlobalDataManager.CurrentUser.EnergyCount > 5)
        {
            GlobalDataManager.CurrentUser.EnergyCount = currentUser.EnergyCount;
            Debug.Log("警告： user.EnergyCount User:"+ currentUser.EnergyCount + "currentUser.EnergyCount" + GlobalDataManager.CurrentUser.EnergyCount);
        }
        // Memory is set to 0 on any mismatch, and also whenever the in-memory count is above 1,
        // even if it equals the saved one.
        if(currentUser.FreeLotteryTimes != GlobalDataManager.CurrentUser.FreeLotteryTimes || GlobalDataManager.CurrentUser.FreeLotteryTimes > 1)
        {
            GlobalDataManager.CurrentUser.FreeLotteryTimes = 0;
            Debug.Log("警告： user.FreeLotteryTimes");
        }

        foreach (GameProp prop in currentUser.GameProps)
        {
            GameProp tempProp = prop;
            // Entries are matched by ID, and the freshly read copy is brought in line with memory;
            // the pet and player loops below follow the same pattern.
            GameProp staticProp = GlobalDataManager.CurrentUser.GameProps.Find(p => p.ID == tempProp.ID);
            if (tempProp.Count != staticProp.Count )
            {
                tempProp.Count = staticProp.Count;
                Debug.Log("警告： user.prop.Count;");
            }
            if (tempProp.CostCoin != staticProp.CostCoin )
            {
                tempProp.CostCoin = staticProp.CostCoin;
                Debug.Log("警告： prop.CostCoin;");
            }
        }
        foreach (Pet pet in currentUser.Pets)
        {
            Pet tempPet = pet;
            Pet staticPet = GlobalDataManager.CurrentUser.Pets.Find(p => p.ID == tempPet.ID);
            if((tempPet.HadBuy != staticPet.HadBuy))
            {
                tempPet.HadBuy = staticPet.HadBuy;
                Debug.Log("警告： pet.HadBuy");
            }
            if (tempPet.PetCost != staticPet.PetCost)
            {
                tempPet.PetCost = staticPet.PetCost;
                Debug.Log("警告： pet.HadBuy");
            }
            if (tempPet.CurrentLevel != staticPet.CurrentLevel)
            {
                tempPet.CurrentLevel = staticPet.CurrentLevel;
                Debug.Log("警告： pet.CurrentLevel");
            }
        }
        foreach (Player player in currentUser.Players)
        {
            Player tempPlayer = player;
            Player staticPlayer = GlobalDataManager.CurrentUser.Players.Find(p => p.ID == tempPlayer.ID);
            if ((tempPlayer.HadBuy != staticPlayer.HadBuy) )
            {
                tempPlayer.HadBuy = staticPlayer.HadBuy;
                Debug.Log("警告： pet.player.HadBuy");
            }
            if (tempPlayer.PlayerCost != staticPlayer.PlayerCost )
            {
                tempPlayer.PlayerCost = staticPlayer.PlayerCost;
                Debug.Log("警告： player.PlayerCost");
            }
            if (tempPlayer.CurrentLevel != staticPlayer.CurrentLevel )
            {
                tempPlayer.CurrentLevel = staticPlayer.CurrentLevel;
                Debug.Log("警告： player.CurrentLevel");
            }
        }
    }
    private void ShowWarningInfo()
    {
        // Shows a fixed illegal-user-data warning with delay 0, parented under the UI camera's
        // child named UIPanel.
        GlobalFunctionManager.ShowTips("警告：非法的用户数据！", 0, UICamera.mainCamera.transform.FindChild("UIPanel").transform);
    }
}
