/*
 * Abstract base for the game's states, attached as a MonoBehaviour. Unity's Start calls the
 * virtual SuperStart, which looks up the sphere, buttons, background and combo label by scene name
 * and resets the bounce visuals, emission and pause button. On each cube hit, a subclass calls
 * GetOnCollisionVelocityY, which records the hit flags in shared fields (bounce, middle, the
 * middle-hit streak and the cube key), plays the combo label, vibration and particle, and returns
 * the rebound speed. CreatLabel, RefreshTrail, PlayEffectSound and getDropParticlePath read those
 * same fields, so they reflect a hit only after GetOnCollisionVelocityY has run for it.
 */
using UnityEngine;
using System;
using DG.Tweening;


/// <summary>
/// Subclasses supply their state type, the tap handler and the collision handler; most helpers here
/// dereference mSphere, so they need SuperStart to have run.
/// </summary>
public abstract class StateBase : MonoBehaviour
{

	/// <summary>
	/// Filled by SuperStart through GameObject.Find("Sphere"); trails are added to it as children.
	/// </summary>
	public GameObject mSphere = null;
    public SphereMove mSphereMove = null;
    public GameObject mButtonsSet = null;
    protected MeshRenderer mBackground = null;

    protected bool mSavedScore = false;
    protected FracturedObject mFracturedObject = null;
    /// <summary>
    /// Cube key of the last hit; while it is empty, getDropParticlePath and ChangeTrailType use
    /// their generic fallbacks.
    /// </summary>
    protected string mHitCubeKey = "";
    protected bool mIsShowedRecord = false;
    protected bool mIsBounce = false;
    protected bool mIsMiddle = false;
    /// <summary>
    /// Count of consecutive middle hits; any non-middle cube hit sets it back to 0.
    /// </summary>
    protected int mMiddleTime = 0;
    /// <summary>
    /// The ScoreEffect label currently on screen; InitEffectLabel destroys it before creating the
    /// next, so at most one is kept here.
    /// </summary>
    public GameObject mEffectObject = null;
    protected GameObject mNewRecordObject = null;
    protected UILabel mComboLabel = null;
    /// <summary>
    /// Starts at -1 so that the first RefreshTrail always differs from it and spawns a trail.
    /// </summary>
    protected int mTrailIndex = -1;

    public bool mGameOver = false;

    public enum GameStateType { startState, normalState, reviveState, guidStep1, guidStep2, guidStep3, guidStep4 }

    #region <Virtual method>
	
	public abstract GameStateType GetGameStateType();
    public abstract void OnClickSetSphereVelocity();
    public abstract void SuperOnCollisionEnter(Collision collisionInfo);
    #endregion

    #region <Monoformation>

	// 関数：Start
	//-------------------------------------------
	// 説明：開始指示
	//-------------------------------------------

	void Start ()
	{
		SuperStart ();
		
    }

	void Update(){
        
    }
    #endregion

    /// <summary>
    /// mSphere is looked up first because SetSphereMaterialEmissionColor reads its renderer. The
    /// combo label is built with playAni false so it is not faded out and destroyed, and its text
    /// is cleared until a streak of two.
    /// </summary>
    protected virtual void SuperStart(){
        mSphere = GameObject.Find("Sphere");
        mSphereMove = mSphere.GetComponent<SphereMove>();
        mButtonsSet = GameObject.Find("Bottm_Buttons");
        mBackground = GameObject.Find("BackGround").GetComponent<MeshRenderer>();

        mComboLabel = InitEffectLabel("UI/Prefab/Label/ScoreEffect", "@1005",
                                      "ComboEffect",
                                      GameObject.Find("Screen_Top"), false);
        mComboLabel.text = "";

        GameManagers.instance.IsGuid = false;

        HideBounceEffect();
        SetSphereMaterialEmissionColor(0.1f);
        HidePauseButton();
    }


	/// <summary>
	/// Moves the contact point into the cube's local space and tests it against the local midpoint
	/// of the collider bounds. For example, with local min.y -0.5 and max.y 0.5 the threshold is
	/// 0.0, so a contact at local y 0.5 returns true and one at -0.5 returns false.
	/// </summary>
	public bool IsOnCollisionCube(Collision collisionInfo)
	{
		Vector3 collisionPoint = collisionInfo.contacts[0].otherCollider.ClosestPointOnBounds(collisionInfo.contacts[0].point);
		GameObject baseCube = collisionInfo.contacts[0].otherCollider.gameObject;
		Vector3 localPoint = baseCube.transform.InverseTransformPoint(collisionPoint);
		Collider collider = baseCube.GetComponent<Collider>();
        Vector3 max = baseCube.transform.InverseTransformPoint(collider.bounds.max);
        Vector3 min = baseCube.transform.InverseTransformPoint(collider.bounds.min);

        return localPoint.y >= max.y - (max.y - min.y) * 0.5f;
    }

    public void setSavedScore(bool b){
        mSavedScore = b;
    }
    /// <summary>
    /// Only objects with a CubeScript fracture; the intact cube is deactivated and its fractured
    /// copy is placed at the cube's position, not at the contact point.
    /// </summary>
    public void InitFracturedObject(Collision collisionInfo, bool isNormal){
        Vector3 c1 = collisionInfo.contacts[0].point;

        GameObject go = collisionInfo.contacts[0].otherCollider.gameObject;
        CubeScript script = go.GetComponent<CubeScript>();
        if (script){
            go.SetActive(false);
            InitFracturedObjectFromKey(script.CubeKey, go.transform.position, isNormal);
        }

    }
    /// <summary>
    /// Loads "&lt;key&gt;_Fractured" from the Fractured prefab folder under "Art" and removes it
    /// after 8 s. Normal hits explode it after 0.02 s through Invoke, which finds
    /// PlayFracturedExplode by its name string, so renaming that method stops the explosion. Other
    /// hits hand the object to GameManagers.
    /// </summary>
    public void InitFracturedObjectFromKey(string key, Vector3 point, bool isNormal) {
        string cubeKey = key + "_Fractured";
        GameObject objFrac = WJUtils.InstantiatePrefab("UI/Prefab/Fractured/" + cubeKey, GameObject.Find("Art"));
        objFrac.AddComponent<DestoryTimer>().destoryTime = 8.0f;
        objFrac.transform.position = point;
        mFracturedObject = objFrac.GetComponent<FracturedObject>();
        if (isNormal){
            Invoke("PlayFracturedExplode", 0.02f);
        } else{
            GameManagers.instance.InvokePlayFractured(objFrac);
        }

    }
    /// <summary>
    /// Explodes whichever fractured object mFracturedObject holds when the delayed call fires,
    /// using the force from GameManagers.
    /// </summary>
    protected void PlayFracturedExplode(){
        if (mFracturedObject)
            mFracturedObject.Explode(mFracturedObject.transform.position, GameManagers.instance.FractForce);
    }

    /// <summary>
    /// Plain hits use the white drop; middle or bounce hits use the particle for the last cube key.
    /// Each particle is removed after 4 s.
    /// </summary>
    public void PlayHitParticle(bool isMiddle, bool isBounce, Vector3 position){

        string prefabName = ("UI/Prefab/Drop/drop_white" );
        if (isMiddle || isBounce){
            prefabName = getDropParticlePath();
        }
        GameObject objDrop = WJUtils.InstantiatePrefab(prefabName, GameObject.Find("Art"));
        objDrop.AddComponent<DestoryTimer>().destoryTime = 4.0f;
        objDrop.transform.position = position;
    }
    /// <summary>
    /// Falls back to the yellow drop when no cube has been hit yet or when CubeTemplate has no
    /// entry for the key.
    /// </summary>
    public string getDropParticlePath(){
        if (!mHitCubeKey.Equals("") && CubeTemplate.Dic().ContainsKey(mHitCubeKey)){
            CubeTemplate cubetem = CubeTemplate.Tem(mHitCubeKey);
            return "UI/Prefab/Drop/" + cubetem.dropParticle;
        } else{
            return "UI/Prefab/Drop/drop_yellow";
        }

    }

    /// <summary>
    /// Destroys every current child of the sphere, then adds trail&lt;index&gt;; for example, index
    /// 3 loads "UI/Prefab/Trail/trail3".
    /// </summary>
    public void RefreshTrailFromIndex(int index) {
        for (int i = 0; i < mSphere.transform.childCount; i++){
            Destroy(mSphere.transform.GetChild(i).gameObject);
        }

        GameObject objTrail = WJUtils.InstantiatePrefab(string.Format("UI/Prefab/Trail/trail{0:D}", index), mSphere);
        objTrail.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Unlike RefreshTrailFromIndex, old trails are detached and left to fade out rather than
    /// destroyed. The loop runs backwards because reparenting removes the child from the sphere's
    /// child list. Index 2 uses the hit cube's own trail2 prefab when the key is known.
    /// </summary>
    public void ChangeTrailType(int index){

        for (int i = mSphere.transform.childCount - 1; i >= 0; i--){
            // Dettached from sphere
            Transform tra = mSphere.transform.GetChild(i);
            tra.parent = mSphere.transform.parent;
            tra.localPosition = mSphere.transform.localPosition;
            // Setting the world position after reparenting leaves the detached trail exactly where
            // the sphere is.
            tra.position = mSphere.transform.position;

            DestoryTimer des = tra.GetComponent<DestoryTimer>();
            if (!des) {
                var com = tra.gameObject.AddComponent<DestoryTimer>();
                // A trail that already has a DestoryTimer keeps its own lifetime; the others get
                // 2.5 s.
                com.destoryTime = 2.5f;
            }
        }

        if (index == 2 && !mHitCubeKey.Equals("") && CubeTemplate.Dic().ContainsKey(mHitCubeKey)){
            InitTrail2GameObject();
        } else{
            GameObject objTrail = WJUtils.InstantiatePrefab(
                                      string.Format("UI/Prefab/Trail/trail{0:D}", index), mSphere);
            objTrail.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Assumes mHitCubeKey exists in CubeTemplate; ChangeTrailType checks this before calling.
    /// </summary>
    protected void InitTrail2GameObject(){
        CubeTemplate cubetem = CubeTemplate.Tem(mHitCubeKey);
        string path = "UI/Prefab/Trail/" + cubetem.trail2;
        GameObject prefab = WJUtils.InstantiatePrefab(path, mSphere);
        prefab.transform.localPosition = Vector3.zero;
    }
    public void OnClickSetSphereVelocityEnd() {
        mSphereMove.SetPositionZIntoHitValue();
    }
    /// <summary>
    /// Does nothing when no object named "BounceEffect" exists. Otherwise it clears bit 11 of the
    /// main camera's culling mask and returns the emission to the 0.1 baseline.
    /// </summary>
    public void HideBounceEffect(){
        GameObject objBounce = GameObject.Find("BounceEffect");
        if (objBounce){

            Camera.main.cullingMask &= ~(1 << 11);

            ResetMotionBlurDefaultValue();
            SetSphereMaterialEmissionColor(0.1f);
        }
    }
    /// <summary>
    /// The material is reloaded only when its name differs from "Sphere_XX"; for example, skin 3
    /// gives "Sphere_03". The mesh is copied from a temporary instance of the skin prefab, which is
    /// destroyed right away.
    /// </summary>
    public void RefreshSphereAndBackground(){
        MeshRenderer mr = mSphere.GetComponent<MeshRenderer>();
        
        int sphereSkin = GameManagers.instance.GetSelectSphereSkin();
        string matName = string.Format("Sphere_{0:D2}", sphereSkin);
        if (mr.material.name != matName){
            Debug.Log("--------------Change Sphere Mesh -----------");
            string old = mr.material.name;
            mr.material = Resources.Load<Material>("Entities/Character/Materials/Sphere_" +
	        	(string.Format( "{0:D2}", sphereSkin ) ) );

            string path = "Entities/Character/Prefab/" +
                (string.Format("Sphere_{0:D2}", sphereSkin));
            GameObject objSp = WJUtils.InstantiatePrefab(path, mSphere.transform.parent.gameObject);
            MeshFilter mf = mSphere.GetComponent<MeshFilter>();
            mf.mesh = objSp.GetComponent<MeshFilter>().mesh;
            GameObject.Destroy(objSp);

            // Renderer.material returns an instance whose name differs from the asset's, so the
            // name is reset to keep the comparison above stable on later calls.
            mr.material.name = matName;
        }

        SetSphereMaterialEmissionColor(0.1f);
        string backName = "Background_001";
        // For example, level 7 gives "Card007". Team A reads the normal card table and team B the
        // hard table. If the key is missing, or the team does not match, the background stays
        // Background_001.
        string levelKey = string.Format("Card{0:D3}", GameManagers.instance.GetGameLevel());
        if (GameCardTemplate.Dic().ContainsKey(levelKey) &&
                PUtils.GetGameABTeam() == PUtils.GameABTeam.NormalA
           ){
            backName = GameCardTemplate.Tem(levelKey).background;
        } else if (GameCardHardTemplate.Dic().ContainsKey(levelKey) &&
                   PUtils.GetGameABTeam() == PUtils.GameABTeam.DefficB
                  ){
            backName = GameCardHardTemplate.Tem(levelKey).background;
        }

        if (mBackground.material.name != backName){
            mBackground.material = Resources.Load<Material>("Entities/Decoration/Materials/" + backName);
        }

    }
    /// <summary>
    /// Multiplies the RGB of a per-skin emission colour by scale, keeping alpha at 1. Skins 1 to 3
    /// have their own colours and any other skin shares the last one. SuperStart and
    /// HideBounceEffect use 0.1 as the dim baseline.
    /// </summary>
    protected void SetSphereMaterialEmissionColor(float scale){
        MeshRenderer mr = mSphere.GetComponent<MeshRenderer>();

        int sphereSkin = GameManagers.instance.GetSelectSphereSkin();
        if (sphereSkin == 1){
            mr.material.SetColor("_EmissionColor", new Color(1.0f * scale, 0.8255f * scale, 0.3676f * scale, 1.0f));
        } else if (sphereSkin == 2){
            mr.material.SetColor("_EmissionColor", new Color(1.0f * scale, 0.3395f * scale, 0.6049f * scale, 1.0f));
        } else if (sphereSkin == 3){
            mr.material.SetColor("_EmissionColor", new Color(0.5166f * scale, 1.0f * scale, 0.9916f * scale, 1.0f));
        } else{
            mr.material.SetColor("_EmissionColor", new Color(0.8742f * scale, 1.0f * scale, 0.2578f * scale, 1.0f));
        }

    }
    /// <summary>
    /// The brighter bounce emission depends on the skin: 0.5 for skins 1 and 3, 1.0 for skin 2 and
    /// 0.3 for any other.
    /// </summary>
    protected void ShowSphereMaterialEmissionColorFormSkin(){
        int sphereSkin = GameManagers.instance.GetSelectSphereSkin();
        if (sphereSkin == 1|| sphereSkin == 3){
            SetSphereMaterialEmissionColor(0.5f);
        } else if (sphereSkin == 2){
            SetSphereMaterialEmissionColor(1.0f);
        } else{
            SetSphereMaterialEmissionColor(0.3f);
        }
    }
    /// <summary>
    /// Only true has an effect; the bounce look is turned off through HideBounceEffect instead.
    /// Setting bit 11 undoes the mask that HideBounceEffect clears.
    /// </summary>
    protected void SetBounceEffectActive(bool b){
        if (b){
            GameObject objBounce = GameObject.Find("BounceEffect");
            if (objBounce){
                Camera.main.cullingMask |= (1 << 11);

                GotoSpeedMotionBlurEffect(0.6f);

                ShowSphereMaterialEmissionColorFormSkin();
            }

        }
    }

    public void ResetMotionBlurDefaultValue(){
    }
    public void GotoSpeedMotionBlurEffect(float frameBlending = 0.6f){
    }

    /// <summary>
    /// The sphere's world position goes through the main camera to screen space, then with z zeroed
    /// back through the UI camera, so the label appears over the sphere. The "New Record" label is
    /// shown at most once per state instance. The score label rises 80 units while fading to 0.3
    /// alpha over 1 s, then is destroyed.
    /// </summary>
    protected void CreatLabel(){
        GameObject createLabel = WJUtils.InstantiatePrefab("UI/Prefab/Label/AddScore", GameObject.Find("UI Root"));
        UILabel eff = createLabel.GetComponent<UILabel>();
        Vector3 targetpos = Camera.main.WorldToScreenPoint(mSphere.transform.position);
        targetpos.z = 0;
        Vector3 worldpos = UICamera.currentCamera.ScreenToWorldPoint(targetpos);
        eff.transform.position = worldpos;
        int baseScore = GetScoreOnCollisionEnded();
        eff.text = "+" + baseScore.ToString();

        bool isNewRecord = GameManagers.instance.addScore(baseScore);

        if (isNewRecord && !mIsShowedRecord){
            mIsShowedRecord = true;
            InitEffectLabel("UI/Prefab/Label/New Record", "@1013",
                            "New Record",
                            GameObject.Find("Screen_Top"), true);
        }

        // Stops any tween already running on this label's transform before starting new ones.
        DOTween.Kill(eff.transform, false);
        eff.transform.DOLocalMoveY(eff.transform.localPosition.y + 80.0f, 1.0f).SetEase(Ease.Linear);

        DOTween.To(() => eff.alpha, (value) => eff.alpha = value, 0.3f, 1.0f).SetEase(Ease.Linear).OnComplete(() => {
            GameObject.Destroy(createLabel);
        });

    }

    /// <summary>
    /// Bounce takes priority over a middle streak. With a base score of 5, a bounce gives 50, any
    /// middle streak gives 10 and a plain hit gives 5.
    /// </summary>
    protected int GetScoreOnCollisionEnded(){
        int baseScore = GameManagers.instance.GetSphereBaseScore();

        if(mIsBounce){
            return 10 * baseScore;
        } else if (mMiddleTime >= 1){
            return baseScore * 2;
        } else{
            return baseScore;
        }
    }

    /// <summary>
    /// A ScoreEffect request first destroys the previous score label, so these labels replace each
    /// other. The text comes from StringsTemplate by key, and the position from the scene object
    /// named by posKey. On iPad the label is scaled to 0.6.
    /// </summary>
    protected UILabel InitEffectLabel(string prefabPath, string skey, string posKey,
                                 GameObject parent, bool playAni){

        if (posKey.Equals("ScoreEffect") && mEffectObject){
            GameObject.Destroy(mEffectObject);
            mEffectObject = null;
        }

        GameObject obj = WJUtils.InstantiatePrefab(prefabPath, parent);
        UILabel label = obj.GetComponent<UILabel>();
        label.text = StringsTemplate.Tem(skey).text;

        label.transform.position = GameObject.Find(posKey).transform.position;
        if (Common.IsIpad()){
            obj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        if (playAni){
            PlayEffectLabelAction(obj);
        }
        if (posKey.Equals("ScoreEffect")){
            mEffectObject = obj;
        }
        if (posKey.Equals("New Record")){
            mNewRecordObject = obj;
        }
        return label;
    }
    /// <summary>
    /// The first sequence step tweens this state's own transform rather than the label, so for the
    /// label it acts as a 1.3 s hold before the 0.2 s fade. After the fade the label is destroyed,
    /// and mEffectObject is cleared only if it still points at this label, so a newer label stays
    /// tracked.
    /// </summary>
    public void PlayEffectLabelAction(GameObject prefab){

        UILabel label = prefab.GetComponent<UILabel>();
        DOTween.Kill(label.transform, false);

        var mSequence = DOTween.Sequence();
        mSequence.Append(this.transform.DOMoveZ(0.1f, 1.3f));
        mSequence.Append(DOTween.To(() => label.alpha, (value) => label.alpha = value, 0.3f, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
            if (mEffectObject == prefab){
                mEffectObject = null;
            }
            Destroy(prefab);
        }));
    }

    /// <summary>
    /// A collider without a CubeScript leaves all hit fields unchanged and returns V1. For a cube,
    /// a bounce returns V3 first. Otherwise a streak of three or more middle hits returns V2, so
    /// three middle hits in a row count 1, 2, 3 and only the third returns V2.
    /// </summary>
    protected float GetOnCollisionVelocityY(Collision collisionInfo){
        Vector3 collisionPoint = collisionInfo.contacts[0].otherCollider.ClosestPointOnBounds(collisionInfo.contacts[0].point);
        GameObject baseCube = collisionInfo.contacts[0].otherCollider.gameObject;

        CubeScript cubeScript = baseCube.GetComponent<CubeScript>();
        if (cubeScript){
            mIsBounce = cubeScript.isBounce;
            mIsMiddle = cubeScript.ContainsMiddle(collisionPoint);
            
            // Subclasses can override this hook to replace the middle result; the base version
            // keeps what ContainsMiddle found.
            mIsMiddle = IsCollisionHitMiddle();

            mHitCubeKey = cubeScript.CubeKey;
            // Either the streak goes up by one or it drops back to zero, and the combo effect
            // below depends on this value.
            mMiddleTime = mIsMiddle ? ++mMiddleTime : 0;
            PlayComboEffect(mIsMiddle, mIsBounce);
            PlayHitParticle(mIsMiddle, mIsBounce, collisionInfo.contacts[0].point);
            GameManagers.instance.setMaxComboxNumber(mMiddleTime);
            if (mIsBounce){
                return GameManagers.instance.V3;
            }
            if (mMiddleTime >= 3){
                return GameManagers.instance.V2;
            }

        }
        return GameManagers.instance.V1;
    }

    protected virtual bool IsCollisionHitMiddle()
    {
        return mIsMiddle;
    }

    protected void PlayComboEffect(bool isMiddle, bool isBounce){
        if (isBounce){
            InitEffectLabel("UI/Prefab/Label/ScoreEffect", "@1004", "ScoreEffect",
                            GameObject.Find("Screen_Top"), true);
            PUtils.PlayVibrationEffect(PUtils.VibrateType.Heavy);
        } else if (isMiddle){

            if (mMiddleTime == 1){
                InitEffectLabel("UI/Prefab/Label/ScoreEffect", "@1001", "ScoreEffect",
                                GameObject.Find("Screen_Top"), true);
                PUtils.PlayVibrationEffect(PUtils.VibrateType.Light);
            } else if (mMiddleTime >= 2){
                InitEffectLabel("UI/Prefab/Label/ScoreEffect", "@1003", "ScoreEffect",
                                GameObject.Find("Screen_Top"), true);
                PUtils.PlayVibrationEffect(PUtils.VibrateType.Medium);
            }

        } else{
            PUtils.PlayVibrationEffect(PUtils.VibrateType.Light);
        }
        refreshComboLabel();
    }
    protected void refreshComboLabel(){
        if (mMiddleTime <= 1){
            mComboLabel.text = "";
        } else{
            mComboLabel.text = string.Format(StringsTemplate.Tem("@1005").text, mMiddleTime);
        }
    }
    /// <summary>
    /// Chooses the sound from the middle flag and streak only; a bounce that is not a middle hit
    /// plays bounce01.
    /// </summary>
    protected void PlayEffectSound(){
        if (!mIsMiddle){
            Common.PlaySoundEffect("SFX:bounce01");
        } else if (mMiddleTime == 1){
            Common.PlaySoundEffect("SFX:bounce02");
        } else if (mMiddleTime >= 2){
            Common.PlaySoundEffect("SFX:bounce03");
        }
    }
    /// <summary>
    /// Chooses trail 4 for a bounce, 3 for a streak of two or more, 2 for a streak of one and 1
    /// otherwise. The trail is replaced only when the index changes, and leaving trail 4 hides the
    /// bounce effect. The fly sounds play on every call while the index is 3 or 4.
    /// </summary>
    protected void RefreshTrail(){
        int trailIndex = 1;

        if (mIsBounce){
            trailIndex = 4;
        } else if (mMiddleTime >= 2){
            trailIndex = 3;
        } else if (mMiddleTime == 1){
            trailIndex = 2;
        }

        if (mTrailIndex != trailIndex){
            if (mTrailIndex == 4){
                HideBounceEffect();
            }
            mTrailIndex = trailIndex;
            ChangeTrailType(mTrailIndex);
        }

        if (trailIndex == 3){
            Common.PlaySoundEffect("SFX:fly01");
        } else if (trailIndex == 4){
            Common.PlaySoundEffect("SFX:fly02");
        }

    }
    /// <summary>
    /// The guide is moved off screen instead of being deactivated, so it stays findable by
    /// GameObject.Find, which skips inactive objects.
    /// </summary>
    protected void HideGuidNode(){
        GameObject objGuid = GameObject.Find("taptodrop");
        objGuid.transform.position = new Vector3(-2000.0f, 0.0f, 0.0f);
    }
    /// <summary>
    /// Places the guide at the horizontal screen centre, 10% of the screen height above the middle,
    /// at z -1.
    /// </summary>
    protected void ShowGuidNode(){
        Vector3 targetpos = Camera.main.ScreenToWorldPoint(
                                new Vector3 (Screen.width / 2, 
                                             Screen.height / 2 + Screen.height * 0.1f, 
			                                 Camera.main.transform.position.z));
        GameObject objGuid = GameObject.Find("taptodrop");
        objGuid.transform.position = new Vector3(targetpos.x, targetpos.y, -1.0f); //有效点击位置
    }

    /// <summary>
    /// Shows the tips only in the EU, and only when analytics or advertising consent is not chosen.
    /// </summary>
    public void ShowGdprTips(){
        if (!Gdpr.IsEu()) {
            return;
        }

        bool analytics = Gdpr.GetChoose(Gdpr.ANALYTICS);
        bool advert = Gdpr.GetChoose(Gdpr.ADVERTISING);

        if (analytics && advert){
            return;
        }

        GameObject gobj = GameObject.Find("gdpr_tips");
        if (gobj){
            GdprTipsScript gts = gobj.GetComponent<GdprTipsScript>();
            if(gts){
                gts.ShowGdprTips();
            }
        }

    }

    public void HideGdprTips() {
        GameObject gobj = GameObject.Find("gdpr_tips");
        if (gobj){
            GdprTipsScript gts = gobj.GetComponent<GdprTipsScript>();
            if (gts){
                gts.HideGdprTips();
            }
        }
    }
    /// <summary>
    /// Hides the label by moving it to x -9000, keeping its y; ShowBestLabel returns it to x 0.
    /// </summary>
    protected void HideBestLabel(){
        Vector3 pos = GameObject.Find("Best").transform.localPosition;    
        GameObject.Find("Best").transform.localPosition = new Vector3(-9000.0f, pos.y, 0.0f);
    }
    protected void ShowBestLabel(){
        Vector3 pos = GameObject.Find("Best").transform.localPosition;
        GameObject.Find("Best").transform.localPosition = new Vector3(0.0f, pos.y, 0.0f);
    }
    /// <summary>
    /// Restores the position saved in PauseEvent; HidePauseButton moves the button to x -9000.
    /// </summary>
    protected void ShowPauseButton(){
        GameObject po = GameObject.Find("PauseButton");
        if (po){
            po.transform.localPosition = po.GetComponent<PauseEvent>().savedPosition;
        }
    }
    protected void HidePauseButton(){
        GameObject po = GameObject.Find("PauseButton");
        if (po){
            po.transform.localPosition = new Vector3(-9000.0f, 0.0f, 0.0f);
        }
    }
    protected void HidePauseDialog(){
        GameObject obj = GameObject.Find("Pause");
        if (obj){
            obj.GetComponent<PauseDialog>().HideDialog(false);
        }
    }


}
