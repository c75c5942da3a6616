/*
 * Wraps NCMB account calls for the game's singleton. A failed login triggers a logout, a single
 * re-login and a sign-up with the same name and password. The name-change methods sign up
 * asynchronously and report the outcome through a status code that callers poll with
 * getChangePwStatus.
 */
using UnityEngine;
using NCMB;

public class UserAuth : SingletonMonoBehaviour<UserAuth> {

    private int changePwStatus = 0;
    public void login(string name, string pw, bool relogin = false) {
        NCMBUser.LogInAsync(name, pw, (NCMBException e) => {
            if (e != null) {
                Debug.Log("UserAuth login error : " + e.ToString());
                // relogin is true only for the retry that comes from logOut, so a second failure
                // stops there instead of looping.
                if (!relogin) {
                    logOut(name, pw);
                    signUp(name, pw);
                }
            }
        });
    }

    public void logOut(string name, string pw) {
        NCMBUser.LogOutAsync((NCMBException e) => {
            if(e == null) {
                login(name, pw, true);
            }
        });
    }

    public void signUp(string name, string pw) {
        Debug.Log("signUp");
        NCMBUser user = new NCMBUser(); //ユーザーのインスタンス作成

        //ユーザー名、パスワードの設定
        user.UserName = name;
        user.Password = pw;

        //ユーザーの新規登録
        user.SignUpAsync((NCMBException e) => {

            //新規登録後の処理
            if (e != null)
            {
                Debug.Log("UserAuth signUp error : " + e);
            }

        });
    }

    public void changeName(string name, string displayName, string pw) {
        // Status codes are 0 for pending, 1 for success, 2 for error code E409001 and 3 for any
        // other error.
        changePwStatus = 0;
        //アカウント作成
        NCMBUser user = NCMBUser.CurrentUser;

        user.UserName = name;

        // Signs up the current user object with the new name. The result arrives later in the
        // callback, so the status stays 0 until then.
        user.SignUpAsync((NCMBException e) => {

            //新規登録後の処理
            if (e != null)
            {
                Debug.Log("UserAuth signUp error : " + e);
                if (e.ErrorCode == "E409001") {
                    changePwStatus = 2;
                }
                else {
                    changePwStatus = 3;
                }
            }
            else
            {
                changePwStatus = 1;
            }            
        });
        changeScoreName();
   }

    public void changeNameForTitle(string name, string pw) {
        changePwStatus = 0;
        //アカウント作成
        NCMBUser user = new NCMBUser();
        user.UserName = name;
        user.Password = pw;

        user.SignUpAsync((NCMBException e) => {

            //新規登録後の処理
            if (e != null)
            {
                Debug.Log("UserAuth signUp error : " + e);
                if (e.ErrorCode == "E409001") {
                    changePwStatus = 2;
                }
                else {
                    changePwStatus = 3;
                }
            }
            else
            {
                changePwStatus = 1;
            }            
        });
   }

    private void changeScoreName() {
    }

    public int getChangePwStatus() {
        return changePwStatus;
    }
}    
