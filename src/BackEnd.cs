/*
 * Talks to a web server for login, registration, level upload and download, level listings and a
 * challenge/response exchange. It also offers helpers that encode numbers and read flat JSON
 * replies. Each public request coroutine packs its fields into a WWWForm and hands it to
 * WaitWWWRequest. That method appends the endpoint name to serverURL, shows loadingCanvas while
 * the request runs, then calls only one of the success or failure callbacks. getKeyValue pulls
 * single values out of the text replies, and getPlainTextErrorCode turns their "code" field into a
 * message.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System;

public class BackEnd : MonoBehaviour
{

        /// <summary>
        /// Shown while a request is in flight and hidden when it ends. Both toggles skip a null
        /// reference, so leaving this unset is allowed.
        /// </summary>
        public Canvas loadingCanvas;
        /// <summary>
        /// Endpoint names such as "login" are concatenated straight onto this, so it must already
        /// end with whatever separator the server path needs.
        /// </summary>
        public string serverURL;
        // Use this for initialization
        void Start ()
        {
        }

        /// <summary>
        /// Hides five numbers among ten random digits and scrambles the result, so the output
        /// changes on every call even for the same inputs. Each call builds a new System.Random.
        /// </summary>
        public string timestamp_encrypt (long a1, long a2, long a3, long a4, long a5)
        {
                System.Random rand = new System.Random ();

                string n0 = "" + rand.Next (10);
                string n1 = "" + rand.Next (10);
                string n2 = "" + rand.Next (10);
                string n6 = "" + rand.Next (10);
                string n7 = "" + rand.Next (10);
                string n8 = "" + rand.Next (10);
                string n10 = "" + rand.Next (10);
                string n11 = "" + rand.Next (10);
                string n12 = "" + rand.Next (10);
                string n14 = "" + rand.Next (10);             

                // Layout: three random digits, a3, three random, a5, two random, a1, one random,
                // a2, a4, one random. A negative value keeps its minus sign, because no
                // replacement below touches it.
                string encodeStr = n0
				+ n1
				+ n2
				+ a3
				+ n6
				+ n7
				+ n8
				+ a5
				+ n10
				+ n11
				+ a1
				+ n12
				+ a2
				+ ""
				+ a4
				+ n14;

                // Each digit becomes a symbol, and the order matters. Every 1 is replaced before 7
                // is turned into 1, so the 1s in the result all come from 7s and are not turned
                // into # again.
                encodeStr = encodeStr.Replace ("1", "#").Replace ("2", "L").Replace ("3", "K").Replace ("4", "?").Replace ("5", "_").Replace ("6", "!").Replace ("7", "1").Replace ("8", "i")
				.Replace ("9", "k").Replace ("0", "v");

                string oddSymbols = "";
                string evenSymbols = "";

                // Characters at positions 1, 4, 7 and so on ((x + 17) % 3 == 0 is the same as x %
                // 3 == 1) are moved to the end. For example, "abcdef" gives "acdf" + "be" =
                // "acdfbe".
                for (int x=0; x<encodeStr.Length; x++) {
                        if ((x + 17) % 3 == 0) {
                                oddSymbols += encodeStr [x];
                        } else {
                                evenSymbols += encodeStr [x];
                        }
                }

                return evenSymbols + oddSymbols;

        }



        /// <summary>
        /// Derives a digit string from s. Each character picks another character of s, and that
        /// character's code plus 13, modulo 57, is appended as decimal digits. The whole string is
        /// then reversed.
        /// </summary>
        public string challenge (string s)
        {
                string cal = "";
                for (int x = 0; x < s.Length; x++) {
                        int temp = s [x] + 7;
                        // num depends on the character and its position, and num % 128 is used as
                        // an index into s. s must therefore be long enough for every index
                        // reached, up to 127, or the lookup throws.
                        int num = temp * temp + temp * x + 41;
                        int calc = s [num % 128] + 13;

                        // calc % 57 lies in 0..56, so each input character adds one or two digits.
                        cal += calc % 57;
                }

                //mirror the recod (starts at 5491863751 => 1537186945)
                int l = cal.Length;
                string finalCode = "";

                for (int x = 0; x <cal.Length; x++) {
                        finalCode += cal [l - 1 - x];
                }
        return finalCode;
        }

        //search for Keys within given JSON-String returns the value of the key
        public string getKeyValue (string s, string key)
        {
                // Returned as is when no field name contains key.
                string returnVal = "";

                // Drops the first and last characters, expected to be the braces of a flat object
                // such as {"code":"404"}. A string shorter than two characters makes Remove throw.
                s = s.Remove (0, 1);
                s = s.Remove (s.Length - 1, 1);

                // The string is split on every comma and colon, so a value containing either one,
                // or a nested object, is cut apart. Example: "code":"404" splits into "code" and
                // "404", and stripping the quotes gives 404.
                string[] allFields = s.Split (',');

                foreach (var field in allFields) {
                        string[] pair = field.Split (':');
                        // Walks the pieces two at a time as name/value pairs; a trailing piece
                        // without a partner is ignored.
                        for (int x = 0; x + 1 < pair.Length; x+=2) {
                                // The match is by substring, so the first field whose name contains
                                // the key wins.
                                if (pair [x].Contains (key)) {
                                        returnVal = pair [x + 1];
                                        returnVal = returnVal.Replace ("\"", "");
                                        return returnVal;
                                }
                        }
                }
                return returnVal;
        }

        public IEnumerator LoginWWWRequest (string username, string password, RequestFailed rf, RequestSuccess rs)
        {
                WWWForm form = new WWWForm ();
                form.AddField ("username", username);
                form.AddField ("password", password);
                yield return StartCoroutine (WaitWWWRequest ("login", form, rf, rs));
        }

        public IEnumerator RegisterWWWRequest (string username, string password, string email, RequestFailed rf, RequestSuccess rs)
        {
                WWWForm form = new WWWForm ();
                form.AddField ("username", username);
                form.AddField ("password", password);
                form.AddField ("email", email);
                yield return StartCoroutine (WaitWWWRequest ("register", form, rf, rs));
        }

        public IEnumerator LevelUploadWWWRequest (string q_a, string q_l, string level_name, string level_data, string level_info, RequestFailed rf, RequestSuccess rs)
        {
                WWWForm form = new WWWForm ();
                form.AddField ("q-a", q_a);
                form.AddField ("q-l", q_l);
                // PlayerPrefs keys are case-sensitive, so each is read exactly as spelled here.
                // q-id defaults to "0" and username to empty.
                form.AddField ("q-id", PlayerPrefs.GetString ("BackEnd_q-id", "0"));
                form.AddField ("username", PlayerPrefs.GetString ("Backend_username", ""));
                form.AddField ("level-name", level_name);
                form.AddField ("level-data", level_data);
                form.AddField ("level-info", level_info);
                yield return StartCoroutine (WaitWWWRequest ("upload", form, rf, rs));
        }

        public IEnumerator ChallengeWWWRequest (RequestFailed rf, RequestSuccess rs)
        {
                // Sends an empty form; the reply text goes unchanged to rs.
                yield return StartCoroutine (WaitWWWRequest ("challenge", new WWWForm (), rf, rs));
        }

        public IEnumerator ResponseWWWRequest (string qa, string ql, RequestFailed rf, RequestSuccess rs)
        {
                WWWForm form = new WWWForm ();
                form.AddField ("q-a", qa);
                form.AddField ("q-l", ql);
                yield return StartCoroutine (WaitWWWRequest ("response", form, rf, rs));
        }

        /// <summary>
        /// range defaults to "1-1000" and is sent as text for the server to interpret.
        /// </summary>
        public IEnumerator AllNewLevelsWWWRequest (RequestFailed rf, RequestSuccess rs, string range = "1-1000")
        {
                WWWForm form = new WWWForm ();
                form.AddField ("range", range);
                yield return StartCoroutine (WaitWWWRequest ("levels", form, rf, rs));
        }

        public IEnumerator DownloadLevelWWWRequest (string levelID, RequestFailed rf, RequestSuccess rs)
        {
                WWWForm form = new WWWForm ();
                form.AddField ("level-id", levelID);
                yield return StartCoroutine (WaitWWWRequest ("download", form, rf, rs));
        }

        /// <summary>
        /// Shared by all request coroutines. The indicator is hidden before either callback runs.
        /// On success only rs gets the body; on error only rf gets the error text; a null callback
        /// is skipped.
        /// </summary>
        IEnumerator WaitWWWRequest (string request, WWWForm form, RequestFailed rf, RequestSuccess rs)
        {
                if (loadingCanvas) loadingCanvas.GetComponent<Canvas>().enabled = true;
                WWW www = new WWW (serverURL + request, form);
                yield return www;
                disableLoadingIndicator ();
                if (www.error == null) {
                        if (rs != null) rs (www.text);
                } else if (rf != null) {
                        rf (www.error);
                }
        }

        /// <summary>
        /// Forwards the failure text to the LevelUpload component, which must sit on the same
        /// GameObject.
        /// </summary>
        public void onChallengeFailed (string result)
        {
                GetComponent<LevelUpload> ().onUploadFailed (result);
        }

        //translates the error code to a more propper/readable format
        public string getPlainTextErrorCode (string result)
        {
                // Codes other than the three below, or a reply with no code field, give an empty
                // string.
                string code = getKeyValue (result, "code"); //get code 
                //search for error code in result;
                if (code == "404") {
                        return "Username incorrect.";
                }
                if (code == "403") {
                        return "Access denied";
                }       
                if (code == "333") {
                        return "Parameters missing";
                }

                return "";
        }

        public void disableLoadingIndicator ()
        {
                if (loadingCanvas) {
                        loadingCanvas.GetComponent<Canvas>().enabled = false;
                }
        }
}
