/*
 * Shows a question from the question table with three answer buttons filled from the answer table,
 * and types the question out before the buttons respond. init disables the buttons and types the
 * question over 2 seconds; only then does it attach click listeners and enable the buttons. On
 * click, click_delegate checks is_condition and either calls effect or shows a tip. effect greys
 * the answers, types the answer's text, runs its effect id through effect_data, and turns the
 * object's own Button into a close button while showing the continue label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class question : MonoBehaviour
{
    /// <summary>
    /// Shared text box for the question and, later, the chosen answer's text.
    /// </summary>
    Text descText;

    public void init( int id )
    {
        // The buttons stay disabled until the question text finishes typing.
        gameObject.transform.Find( "Panel" ).Find( "Button1" ).GetComponent<Button>().interactable = false;
        gameObject.transform.Find( "Panel" ).Find( "Button2" ).GetComponent<Button>().interactable = false;
        gameObject.transform.Find( "Panel" ).Find( "Button3" ).GetComponent<Button>().interactable = false;

        XmlData data = ReadXml.GetData( "question" , id );

        int button_id1 = data.GetInt( "ans1" );
        int button_id2 = data.GetInt( "ans2" );
        int button_id3 = data.GetInt( "ans3" );

        descText = gameObject.transform.Find( "Panel" ).Find( "question" ).GetComponent<Text>();
        descText.text = string.Empty;

        // Listeners are attached in the typing callback, so clicks made before the text finishes
        // do nothing.
        descText.DOText( data.GetString( "desc" ) , 2f ).SetEase( Ease.Linear ).OnComplete( () =>
        {
            click_delegate( gameObject.transform.Find( "Panel" ).Find( "Button1" ).gameObject , button_id1 );
            click_delegate( gameObject.transform.Find( "Panel" ).Find( "Button2" ).gameObject , button_id2 );
            click_delegate( gameObject.transform.Find( "Panel" ).Find( "Button3" ).gameObject , button_id3 );

            gameObject.transform.Find( "Panel" ).Find( "Button1" ).GetComponent<Button>().interactable = true;
            gameObject.transform.Find( "Panel" ).Find( "Button2" ).GetComponent<Button>().interactable = true;
            gameObject.transform.Find( "Panel" ).Find( "Button3" ).GetComponent<Button>().interactable = true;

        } );
        // The continue label stays hidden until effect finishes typing.
        gameObject.transform.Find( "Panel" ).Find( "continue" ).GetComponent<Text>().enabled = false;

        // All three ids are ints, so this logs their sum.
        print( button_id1 + button_id2 + button_id3 );

        gameObject.transform.Find( "Panel" ).Find( "Button1" ).Find( "Text" ).GetComponent<Text>().text = ReadXml.GetData( "answer" , button_id1 ).GetString( "desc" );
        gameObject.transform.Find( "Panel" ).Find( "Button2" ).Find( "Text" ).GetComponent<Text>().text = ReadXml.GetData( "answer" , button_id2 ).GetString( "desc" );
        gameObject.transform.Find( "Panel" ).Find( "Button3" ).Find( "Text" ).GetComponent<Text>().text = ReadXml.GetData( "answer" , button_id3 ).GetString( "desc" );

    }

    public bool is_condition( int answerId )
    {
        // An answer is allowed only when its condition column reads exactly "0"; any other text
        // fails.
        return ReadXml.GetData( "answer" , answerId ).GetString( "condition" ) == 0.ToString();
    }

    // 执行特效后续操作,包括禁止操作,点击关闭
    public void effect( int id , string text )
    {
        gameObject.transform.Find( "Panel" ).Find( "Button1" ).GetComponent<Button>().interactable = false;
        gameObject.transform.Find( "Panel" ).Find( "Button2" ).GetComponent<Button>().interactable = false;
        gameObject.transform.Find( "Panel" ).Find( "Button3" ).GetComponent<Button>().interactable = false;

        gameObject.transform.Find( "Panel" ).Find( "Button1" ).Find( "Text" ).GetComponent<Text>().color = Color.grey;
        gameObject.transform.Find( "Panel" ).Find( "Button2" ).Find( "Text" ).GetComponent<Text>().color = Color.grey;
        gameObject.transform.Find( "Panel" ).Find( "Button3" ).Find( "Text" ).GetComponent<Text>().color = Color.grey;

        descText.text = string.Empty;
        // Turns the two characters \ and n from the data into real line breaks before typing.
        text = text.Replace( "\\n" , "\n" );
        // Typing lasts 0.1 s per character, so a 30-character text takes 3 seconds.
        descText.DOText( text , text.Length * 0.1f ).SetEase( Ease.Linear ).OnComplete( () =>
        {
            effect_data.Instance.Effect( id );
            // Clears earlier listeners on the root Button so that a click now only destroys this
            // object.
            gameObject.transform.GetComponent<Button>().onClick.RemoveAllListeners();

            gameObject.transform.GetComponent<Button>().onClick.AddListener( () =>
            {
                Destroy( gameObject );
                print( "123" );
            } );
            gameObject.transform.Find( "Panel" ).Find( "continue" ).GetComponent<Text>().enabled = true;
        } );
    }

    /// <summary>
    /// Registers a click for one answer button; each click reads the answer row again for its
    /// condition, effect_id and text.
    /// </summary>
    public void click_delegate( GameObject buttonGameObject , int answerId )
    {
        buttonGameObject.GetComponent<Button>().onClick.AddListener( () =>
        {
            if( is_condition( answerId ) )
            {
                effect( ReadXml.GetData( "answer" , answerId ).GetInt( "effect_id" ) , ReadXml.GetData( "answer" , answerId ).GetString( "text" ) );
            }
            else
            {
                TipsManager.instance.AddTips( $"不满足条件！还想有这种操作？？" );
            }

        } );
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
