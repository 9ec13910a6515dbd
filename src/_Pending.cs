// TEMPORARY placeholders so the build runs while the real classes are written; each is replaced
// by its own file and this file is deleted.
using UnityEngine;
using System.Collections;
public class AcceptListHandler : MonoBehaviour { public void getDataList(){} }
public class SentChallenges : MonoBehaviour { public void getDataList(){} }
public class ResultScreenController : MonoBehaviour { public void restart(){} public IEnumerator sendPlayerInfo(){yield break;} }
