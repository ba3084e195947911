/*
 * Deals a five-card video poker hand from a shuffled 52-number deck and animates the replacement
 * of the cards the player marks. Start shuffles the deck once. Each card click toggles that slot's
 * change flag while the manager is in Redy mode. NextButton spends a draw and flies each marked
 * card in from the deck top; iTween callbacks chain a move, then a rotation, then ChangeCard,
 * which deals the next deck entry into a_hand. The shared count tracks animations in flight, and
 * when it reaches zero the next button returns and ButtonChange may ask the manager to judge.
 */
using UnityEngine;
using System;

public class VideoPokerCardManager : MonoBehaviour {
	public VideoPokerManager stageModeManager;
	public UISprite nextButton;
	
	public UISprite card1;
	public UISprite card2;
	public UISprite card3;
	public UISprite card4;
	public UISprite card5;
	
	public bool card1ChangeFlag = false;
	public bool card2ChangeFlag = false;
	public bool card3ChangeFlag = false;
	public bool card4ChangeFlag = false;
	public bool card5ChangeFlag = false;
	
	public bool card1EndAnimeFlag = false;
	public bool card2EndAnimeFlag = false;
	public bool card3EndAnimeFlag = false;
	public bool card4EndAnimeFlag = false;
	public bool card5EndAnimeFlag = false;
	
	
	public GameObject card1Holdobj;
	public GameObject card2Holdobj;
	public GameObject card3Holdobj;
	public GameObject card4Holdobj;
	public GameObject card5Holdobj;
	

	public AudioSource card1SE;
	public AudioSource card2SE;
	public AudioSource card3SE;
	public AudioSource card4SE;
	public AudioSource card5SE;
	
	public GameObject decktop;

	public UILabel drawCountLabel;
	/// <summary>
	/// Index of the next undealt entry in ary2; each replaced card advances it by one, and it only
	/// increases in this class.
	/// </summary>
	int card = 0;
	/// <summary>
	/// Number of card animations started but not yet finished. It also staggers start delays: the
	/// third card marked in one draw waits 0.25 × 2 = 0.5 seconds.
	/// </summary>
	int count = 0;
	/// <summary>
	/// Draws remaining, starting at 1; NextButton decrements it, and hold markers only show while
	/// it is above zero.
	/// </summary>
	int drawCount = 1;
	
	/// <summary>
	/// Card number held in each of the five slots, in the 0–51 range that getCardGraph maps to
	/// faces; a slot keeps its initial value until replaced.
	/// </summary>
	public int[] a_hand = new int[]{1,2,3,4,5};

	public bool resultflg = false;
	/// <summary>
	/// The deck. The readonly reference is fixed, but Shuffle permutes its contents in place.
	/// </summary>
	private readonly int[] ary2 = new int[]{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,33,34,35,36,37,38,39,40,41,42,43,44,45,46,47,48,49,50,51};
	
	/// <summary>
	/// Sprite a card shows from the moment it is placed on the deck top until ChangeCard sets its
	/// face.
	/// </summary>
	private string trumpUra = "trump_l_r1_90";

	void Start(){
		Shuffle();
	}
	
	void Update ()
	{
		// Rewritten every frame, so the label follows drawCount without explicit refresh calls.
		drawCountLabel.text = "DRAW:"+drawCount.ToString();

	}
	
	void Shuffle()
	{
		// Ticks modulo 2147483647 plus 1 lies between 1 and 2147483647, so the cast to int never
		// overflows and the seed stays positive.
		System.Random random = new System.Random((int)(System.DateTime.Now.Ticks % 2147483647L + 1L));
		int n = ary2.Length;
		
		// 後ろから（大きい番号から）取り出す
		while( n > 1 )
		{
			n--;
			// ランダムに、取り出されていない配列要素の一つを選ぶ
			int k = random.Next(n + 1);
			int tmp = ary2[k];
			ary2[k] = ary2[n];
			ary2[n] = tmp;
		}
	}
	
	/// <summary>
	/// Ignored outside Redy mode. The hold marker shows only when the card is kept and a draw
	/// remains. The other four click handlers repeat this for their own slot.
	/// </summary>
	void Card1Click()
	{
		if(stageModeManager.gameMode != VideoPokerManager.GameMode.Redy)return;
		card1ChangeFlag = card1ChangeFlag ? false : true;
		card1Holdobj.SetActive(!card1ChangeFlag&&drawCount>0);
		ButtonChange();
	}
	void Card2Click()
	{
		if(stageModeManager.gameMode != VideoPokerManager.GameMode.Redy)return;
		card2ChangeFlag = card2ChangeFlag ? false : true;
		card2Holdobj.SetActive(!card2ChangeFlag&&drawCount>0);
		ButtonChange();
	}
	void Card3Click()
	{
		if(stageModeManager.gameMode != VideoPokerManager.GameMode.Redy)return;
		card3ChangeFlag = card3ChangeFlag ? false : true;
		card3Holdobj.SetActive(!card3ChangeFlag&&drawCount>0);
		ButtonChange();
	}
	void Card4Click()
	{
		if(stageModeManager.gameMode != VideoPokerManager.GameMode.Redy)return;
		card4ChangeFlag = card4ChangeFlag ? false : true;
		card4Holdobj.SetActive(!card4ChangeFlag&&drawCount>0);
		ButtonChange();
	}
	void Card5Click()
	{
		if(stageModeManager.gameMode != VideoPokerManager.GameMode.Redy)return;
		card5ChangeFlag = card5ChangeFlag ? false : true;
		card5Holdobj.SetActive(!card5ChangeFlag&&drawCount>0);
		ButtonChange();
	}
	
	/// <summary>
	/// Asks for a judgement when nothing is marked or no draw is left, for example after the player
	/// unmarks the last marked card.
	/// </summary>
	void ButtonChange(){
		if(!((card1ChangeFlag || card2ChangeFlag || card3ChangeFlag || card4ChangeFlag || card5ChangeFlag) && drawCount>0)){
			stageModeManager.Judge();
		}
	}
	
	void NextButton()
	{
		// With at least one card marked and a draw left, the button's parent is hidden so it can't
		// be pressed mid-animation. Otherwise, the hand is judged as it stands.
		if((card1ChangeFlag || card2ChangeFlag || card3ChangeFlag || card4ChangeFlag || card5ChangeFlag) && drawCount>0){
			nextButton.transform.parent.gameObject.SetActive(false);
			drawCount--;
			MainManager.instance.PlaySound(MainManager.SoundType.NextButton);
			CardsAnimation();	
		}else{
			MainManager.instance.PlaySound(MainManager.SoundType.NextButton);
			stageModeManager.Judge();
		}
	}
	
	/// <summary>
	/// Each marked card jumps to the deck top's position and rotation, then moves in 0.5 seconds to
	/// its local slot (x = -100, -50, 0, 50, 100; y = -47). Because count rises after each, later
	/// cards start 0.25 seconds apart.
	/// </summary>
	public void CardsAnimation()
	{
		if(card1ChangeFlag){
			card1.transform.position = decktop.transform.position;
			card1.transform.localRotation = decktop.transform.localRotation;
			card1.spriteName = trumpUra;
			iTween.MoveTo(card1.gameObject,iTween.Hash("x",-100f,"y",-47f,"islocal",true,"time",0.5f,"delay",0.25f*count,"onstart","PlaySound","onstarttarget",this.gameObject,"oncomplete","Card1MoveEnd","oncompletetarget",this.gameObject));
			count++;
		}
		if(card2ChangeFlag){
			card2.transform.position = decktop.transform.position;
			card2.transform.localRotation = decktop.transform.localRotation;
			card2.spriteName = trumpUra;
			iTween.MoveTo(card2.gameObject,iTween.Hash("x",-50f,"y",-47f,"islocal",true,"time",0.5f,"delay",0.25f*count,"onstart","PlaySound","onstarttarget",this.gameObject,"oncomplete","Card2MoveEnd","oncompletetarget",this.gameObject));
			count++;
		}
		if(card3ChangeFlag){
			card3.transform.position = decktop.transform.position;
			card3.transform.localRotation = decktop.transform.localRotation;
			card3.spriteName = trumpUra;
			iTween.MoveTo(card3.gameObject,iTween.Hash("x",0f,"y",-47f,"islocal",true,"time",0.5f,"delay",0.25f*count,"onstart","PlaySound","onstarttarget",this.gameObject,"oncomplete","Card3MoveEnd","oncompletetarget",this.gameObject));
			count++;
		}
		if(card4ChangeFlag){
			card4.transform.position = decktop.transform.position;
			card4.transform.localRotation = decktop.transform.localRotation;
			card4.spriteName = trumpUra;
			iTween.MoveTo(card4.gameObject,iTween.Hash("x",50f,"y",-47f,"islocal",true,"time",0.5f,"delay",0.25f*count,"onstart","PlaySound","onstarttarget",this.gameObject,"oncomplete","Card4MoveEnd","oncompletetarget",this.gameObject));
			count++;
		}
		if(card5ChangeFlag){
			card5.transform.position = decktop.transform.position;
			card5.transform.localRotation = decktop.transform.localRotation;
			card5.spriteName = trumpUra;
			iTween.MoveTo(card5.gameObject,iTween.Hash("x",100f,"y",-47f,"islocal",true,"time",0.5f,"delay",0.25f*count,"onstart","PlaySound","onstarttarget",this.gameObject,"oncomplete","Card5MoveEnd","oncompletetarget",this.gameObject));
			count++;
		}
	}
	
	/// <summary>
	/// Second stage of the chain: rotates the card back to zero local rotation over 0.2 seconds,
	/// then calls Card1RoteEnd. Slots 2–5 below do the same.
	/// </summary>
	void Card1MoveEnd()
	{
		iTween.RotateTo(card1.gameObject,iTween.Hash("x",0f,"y",0f,"z",0f,"islocal",true,"time",0.2f,"oncomplete","Card1RoteEnd","oncompletetarget",this.gameObject));
	}
	
	void Card2MoveEnd()
	{
		iTween.RotateTo(card2.gameObject,iTween.Hash("x",0f,"y",0f,"z",0f,"islocal",true,"time",0.2f,"oncomplete","Card2RoteEnd","oncompletetarget",this.gameObject));
	}
	
	void Card3MoveEnd()
	{
		iTween.RotateTo(card3.gameObject,iTween.Hash("x",0f,"y",0f,"z",0f,"islocal",true,"time",0.2f,"oncomplete","Card3RoteEnd","oncompletetarget",this.gameObject));
	}
	
	void Card4MoveEnd()
	{
		iTween.RotateTo(card4.gameObject,iTween.Hash("x",0f,"y",0f,"z",0f,"islocal",true,"time",0.2f,"oncomplete","Card4RoteEnd","oncompletetarget",this.gameObject));
	}
	
	void Card5MoveEnd()
	{
		iTween.RotateTo(card5.gameObject,iTween.Hash("x",0f,"y",0f,"z",0f,"islocal",true,"time",0.2f,"oncomplete","Card5RoteEnd","oncompletetarget",this.gameObject));
	}
	
	
	/// <summary>
	/// Sets the end flag so ChangeCard deals this slot. The change flag stays true, so ButtonChange
	/// afterwards depends on drawCount alone.
	/// </summary>
	void Card1RoteEnd()
	{
		card1ChangeFlag = true;
		card1EndAnimeFlag = true;
		ChangeCard();
	}
	
	void Card2RoteEnd()
	{
		card2ChangeFlag = true;
		card2EndAnimeFlag = true;
		ChangeCard();
	}
	
	void Card3RoteEnd()
	{
		card3ChangeFlag = true;
		card3EndAnimeFlag = true;
		ChangeCard();
	}
	
	void Card4RoteEnd()
	{
		card4ChangeFlag = true;
		card4EndAnimeFlag = true;
		ChangeCard();
	}
	
	void Card5RoteEnd()
	{
		card5ChangeFlag = true;
		card5EndAnimeFlag = true;
		ChangeCard();
	}
	
	/// <summary>
	/// Handles every slot whose end flag is set and clears it, so a slot is dealt only once per
	/// animation. Cards are taken from ary2 in finishing order, not slot order.
	/// </summary>
	void ChangeCard(){
		if(card1EndAnimeFlag){
			// The sound is skipped when the saved mute setting is on; the deal itself still
			// happens.
			if(!SaveData.instance.data.muteSEFlag){
				card1SE.Play();
			}
			a_hand[0] = ary2[card];
			card1.spriteName = getCardGraph(a_hand[0]);
			card++;
			card1EndAnimeFlag = false;
			count--;
		}
		if(card2EndAnimeFlag){
			if(!SaveData.instance.data.muteSEFlag){
				card2SE.Play();
			}
			a_hand[1] = ary2[card];
			card2.spriteName = getCardGraph(a_hand[1]);
			card++;
			card2EndAnimeFlag = false;
			count--;
		}
		if(card3EndAnimeFlag){
			if(!SaveData.instance.data.muteSEFlag){
				card3SE.Play();
			}
			a_hand[2] = ary2[card];
			card3.spriteName = getCardGraph(a_hand[2]);
			card++;
			card3EndAnimeFlag = false;
			count--;
		}
		if(card4EndAnimeFlag){
			if(!SaveData.instance.data.muteSEFlag){
				card4SE.Play();
			}
			a_hand[3] = ary2[card];
			card4.spriteName = getCardGraph(a_hand[3]);
			card++;
			card4EndAnimeFlag = false;
			count--;
		}
		if(card5EndAnimeFlag){
			if(!SaveData.instance.data.muteSEFlag){
				card5SE.Play();
			}
			a_hand[4] = ary2[card];
			card5.spriteName = getCardGraph(a_hand[4]);
			card++;
			card5EndAnimeFlag = false;
			count--;
		}
		// Every started animation has finished. With the single draw spent, drawCount is 0, so
		// ButtonChange calls Judge before the next button is shown again.
		if(count<=0){
			ButtonChange();
			nextButton.transform.parent.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Maps a card number to its face sprite. Each block of 13 numbers shares a letter, and the
	/// suffix runs 1–13, so 27 gives "trump_l_d2_90". Any value outside 0–51 falls to the default
	/// name.
	/// </summary>
	string getCardGraph(int num)
	{
		switch(num){
		case 0 : return "trump_l_k1_90";
		case 1 : return "trump_l_k2_90";
		case 2 : return "trump_l_k3_90";
		case 3 : return "trump_l_k4_90";
		case 4 : return "trump_l_k5_90";
		case 5 : return "trump_l_k6_90";
		case 6 : return "trump_l_k7_90";
		case 7 : return "trump_l_k8_90";
		case 8 : return "trump_l_k9_90";
		case 9 : return "trump_l_k10_90";
		case 10 : return "trump_l_k11_90";
		case 11 : return "trump_l_k12_90";
		case 12 : return "trump_l_k13_90";
		case 13 : return "trump_l_h1_90";
		case 14 : return "trump_l_h2_90";
		case 15 : return "trump_l_h3_90";
		case 16 : return "trump_l_h4_90";
		case 17 : return "trump_l_h5_90";
		case 18 : return "trump_l_h6_90";
		case 19 : return "trump_l_h7_90";
		case 20 : return "trump_l_h8_90";
		case 21 : return "trump_l_h9_90";
		case 22 : return "trump_l_h10_90";
		case 23 : return "trump_l_h11_90";
		case 24 : return "trump_l_h12_90";
		case 25 : return "trump_l_h13_90";
		case 26 : return "trump_l_d1_90";
		case 27 : return "trump_l_d2_90";
		case 28 : return "trump_l_d3_90";
		case 29 : return "trump_l_d4_90";
		case 30 : return "trump_l_d5_90";
		case 31 : return "trump_l_d6_90";
		case 32 : return "trump_l_d7_90";
		case 33 : return "trump_l_d8_90";
		case 34 : return "trump_l_d9_90";
		case 35 : return "trump_l_d10_90";
		case 36 : return "trump_l_d11_90";
		case 37 : return "trump_l_d12_90";
		case 38 : return "trump_l_d13_90";
		case 39 : return "trump_l_s1_90";
		case 40 : return "trump_l_s2_90";
		case 41 : return "trump_l_s3_90";
		case 42 : return "trump_l_s4_90";
		case 43 : return "trump_l_s5_90";
		case 44 : return "trump_l_s6_90";
		case 45 : return "trump_l_s7_90";
		case 46 : return "trump_l_s8_90";
		case 47 : return "trump_l_s9_90";
		case 48 : return "trump_l_s10_90";
		case 49 : return "trump_l_s11_90";
		case 50 : return "trump_l_s12_90";
		case 51 : return "trump_l_s13_90";
		default : return "trump_l_jk_90";
			
		}
	}
}
