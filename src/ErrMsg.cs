/*
 * A modal message box for WinForms, plus static helpers that forward log records to a shared
 * handler. Every Show overload fills in defaults and passes them to the seven-argument Show. That
 * method raises BeforeErrorMessage, which may answer in place of the dialog, and otherwise shows
 * the form. ErrMsg_Load picks an icon from the designer's image list and builds buttons according
 * to the ErrFlags value, and button_Click turns the clicked caption into the DialogResult that
 * Show returns. ProgressObject.globalHideFlag is raised while a message is pending. ShowError and
 * the Log methods format exception details and hand them to the static LogError delegate along
 * with a kind code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Wintellect.PowerCollections;

namespace Utils
{
    public partial class ErrMsg : Form
    {
        /// <summary>
        /// Show copies its arguments into these fields after the constructor runs, and ErrMsg_Load
        /// reads them, so they must be set before the form loads.
        /// </summary>
        public string m_Text;
        public string m_Info;
        public ErrFlags m_Flag;
        /// <summary>
        /// Applies only to tbText; tbInfo is always loaded at defaultTextSize.
        /// </summary>
        public double m_TextSize;
        /// <summary>
        /// Only keeps ErrMsg_Load from resetting the height to MINHEIGHT; the wide size itself is
        /// set by the constructor from its own argument.
        /// </summary>
        public bool m_LargeWidth;
        /// <summary>
        /// When non-empty, button_Click resolves every click through this list. Show replaces this
        /// initial list with the caller's list.
        /// </summary>
        public List<Pair<string, DialogResult>> m_NameButton = new List<Pair<string, DialogResult>>();
        /// <summary>
        /// Starts at int.MaxValue and counts down by one for each created button, so the first
        /// button created gets the highest tab index.
        /// </summary>
        private int m_TabIndex;

        /// <summary>
        /// The two form heights the details toggle switches between: 250 while tbInfo is hidden and
        /// 360 while it is shown.
        /// </summary>
        const int MINHEIGHT = 250;
        const int MAXHEIGHT = 360;
        const double defaultTextSize = 10.2;

        /// <summary>
        /// When true, Show skips ShowDialog for unanswered messages and returns Cancel, but
        /// BeforeErrorMessage is still raised.
        /// </summary>
        public static bool shutup = false;

        /// <summary>
        /// Every logging helper below invokes this delegate directly, so a handler must be assigned
        /// before any of them runs.
        /// </summary>
        public static EventHandler<LogErrorEventArgs> LogError;

        /// <summary>
        /// Carries one message to BeforeErrorMessage subscribers; a subscriber answers the message
        /// by setting DialogResult.
        /// </summary>
        public class TErrorMessageEventArgs
        {
            private string m_Text;
            private string m_Info;
            private ErrFlags m_Flag;
            private string m_CallerInfo;
            private DialogResult m_DialogResult;

            public string Text { get { return m_Text; } set { m_Text = value; } }
            public string Info { get { return m_Info; } set { m_Info = value; } }
            public string CallerInfo { get { return m_CallerInfo; } set { m_CallerInfo = value; } }
            public ErrFlags Flag { get { return m_Flag; } set { m_Flag = value; } }
            public DialogResult DialogResult { get { return m_DialogResult; } set { m_DialogResult = value; } }

            public TErrorMessageEventArgs(string _Text, string _Info, ErrFlags _Flag, string _CallerInfo)
            {
                m_Text = _Text;
                m_Info = _Info;
                m_Flag = _Flag;
                m_CallerInfo = _CallerInfo;
                // None means no subscriber answered; Show treats any other value as the final
                // result and shows no form.
                m_DialogResult = DialogResult.None;
            }
        }

        // процедура вызывается перед любым нашим сообщением об ошибке для лога
        // можно отменить выполнение сообщения (реализовать свое поведение)
        public delegate void TBeforeErrorMessageEventHandler(TErrorMessageEventArgs _info);

        /// <summary>
        /// Raised only from the seven-argument Show, and only when a message loop is running.
        /// </summary>
        public static event TBeforeErrorMessageEventHandler BeforeErrorMessage = null;

        private static void OnBeforeErrorMessage(TErrorMessageEventArgs _evArgs)
        {
            if (BeforeErrorMessage != null) BeforeErrorMessage(_evArgs);
        }

        /// <summary>
        /// With _LargeWidth, the size comes from the primary screen's working area using integer
        /// division: a 1366x728 area gives 1366/4*3 = 1023 wide and 364 high.
        /// </summary>
        public ErrMsg(bool _LargeWidth)
        {
            this.InitializeComponent();

            this.m_TabIndex = int.MaxValue;

            if (_LargeWidth)
            {
                this.Width = Screen.PrimaryScreen.WorkingArea.Width / 4 * 3;
                this.Height = Screen.PrimaryScreen.WorkingArea.Height / 2;
            }

        }

        /// <summary>
        /// Returns Cancel when there is no message loop or when shutup suppresses an unanswered
        /// message; otherwise it returns the subscriber's answer or the dialog's result. The form
        /// is disposed before the flag is cleared.
        /// </summary>
        public static DialogResult Show(string _Text, ErrFlags _Flag, string _Info, string _Caption, double _TextSize, bool _LargeWidth, List<Pair<string, DialogResult>> _NameButton)
        {
            // The flag is cleared in ErrMsg_FormClosing, and again before returning for a dialog
            // that was never shown (no message loop, a handler that answers, or shutup).
            ProgressObject.globalHideFlag = true;
            DialogResult result = DialogResult.Cancel;
            // Without a message loop, no form is built, BeforeErrorMessage is not raised, and the
            // result stays Cancel.
            if (Application.MessageLoop)
            {
                using (ErrMsg f = new ErrMsg(_LargeWidth))
                {
                    f.m_Text = _Text;
                    f.m_Flag = _Flag;
                    f.m_Info = _Info;
                    f.Text = _Caption;
                    f.m_TextSize = _TextSize;
                    f.m_LargeWidth = _LargeWidth;
                    f.m_NameButton = _NameButton;


                    // Show always passes an empty CallerInfo.
                    TErrorMessageEventArgs evArgs = new TErrorMessageEventArgs(_Text, _Info, _Flag, "");
                    OnBeforeErrorMessage(evArgs);
                    // A subscriber that leaves DialogResult at None lets the dialog appear as
                    // usual.
                    if (evArgs.DialogResult == DialogResult.None)
                    {
                        if(!shutup)
                            result = f.ShowDialog();
                    }
                    else
                        result = evArgs.DialogResult;
                }
            }
            ProgressObject.globalHideFlag = false;
            return result;
        }
        /// <summary>
        /// These overloads default to ErrFlags.Stop, empty info, Application.ProductName as the
        /// caption, a text size of 10.2, normal width and no custom buttons.
        /// </summary>
        public static DialogResult Show(string _Text)
        {
            return Show(_Text, ErrFlags.Stop, "", Application.ProductName, defaultTextSize, false, new List<Pair<string, DialogResult>>());
        }
        public static DialogResult Show(string _Text, string _Info)
        {
            return Show(_Text, ErrFlags.Stop, _Info, Application.ProductName, defaultTextSize, false, new List<Pair<string, DialogResult>>());
        }
        public static DialogResult Show(string _Text, ErrFlags _Flag)
        {
            return Show(_Text, _Flag, "", Application.ProductName, defaultTextSize, false, new List<Pair<string, DialogResult>>());
        }

        /// <summary>
        /// The list controls how clicks map to results for any flag, but it produces buttons only
        /// when the flag is EnterButtonName.
        /// </summary>
        public static DialogResult Show(string _Text, ErrFlags _Flag, List<Pair<string, DialogResult>> _NameButton)
        {
            return Show(_Text, _Flag, "", Application.ProductName, defaultTextSize, false, _NameButton);
        }
        public static DialogResult Show(string _Text, ErrFlags _Flag, string _Info)
        {
            return Show(_Text, _Flag, _Info, Application.ProductName, defaultTextSize, false, new List<Pair<string, DialogResult>>());
        }
        public static DialogResult Show(string _Text, ErrFlags _Flag, string _Info, string _Caption)
        {
            return Show(_Text, _Flag, _Info, _Caption, defaultTextSize, false, new List<Pair<string, DialogResult>>());
        }
        public static DialogResult Show(string _Text, ErrFlags _Flag, string _Info, string _Caption,
                                        double _TextSize, bool _LargeWidth)
        {
            return Show(_Text, _Flag, _Info, _Caption, _TextSize, _LargeWidth, new List<Pair<string, DialogResult>>());
        }

        // вывод ошибки, с последующим занесением её в таблицу ошибок
        public static void ShowError(string _Text, Exception _ex, bool _LogError)
        {
            // The caller's text comes first, then the exception message with every literal
            // backslash-n pair turned into a real line break, then source, stack, and the inner
            // message or "no".
            string info = string.Format("{4}: {0}\n\n SOURCE: {1}\n\n STACK:{2}\n\n INNER EXCEPTION:{3}",
                                _ex.Message.Replace("\\n", "\n"), _ex.Source, _ex.StackTrace,
                                _ex.InnerException == null ? "no" : _ex.InnerException.Message, _Text);

            if (_LogError)
            {
                // Logging happens before the dialog, so the record exists even if the dialog is
                // suppressed or answered by a subscriber.
                LogError(null, new LogErrorEventArgs("выводош", info));
            }

            // The formatted details become the info text, so the Error dialog offers the details
            // button whenever that text is non-empty.
            Show(_Text, ErrFlags.Error, info);
        }

        // вывод ошибки без занесения в таблицу ошибок
        // для обратной совместимости
        public static void ShowError(string _Text, Exception _ex, string _callname)
        {
            ShowError(_Text, _ex, false);
        }

        /// <summary>
        /// Results depend on caption text, so a button whose caption is not in the list or the
        /// switch does nothing.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            if (m_NameButton.Count > 0)
            {
                // First throws if no entry matches the caption, so every caption that ErrMsg_Load
                // creates must have an entry when the list is non-empty, including the details
                // toggle.
                Pair<string, DialogResult> buttonNames = m_NameButton.First(o => o.First == b.Text);
                DialogResult = buttonNames.Second;
                Close();
                return;
            }
            // Results are chosen by caption text, so a caption changed in ErrMsg_Load must be
            // changed here too.
            switch (b.Text)
            {
                case "OK":
                        DialogResult = DialogResult.OK;
                        Close();
                        break;

                case "Подробнее >>>":
                case "Подробнее <<<":
                        // The details button swaps its own caption, which is why both captions
                        // share this case; the form height follows the visibility of tbInfo.
                        tbInfo.Visible = !tbInfo.Visible;
                        b.Text = tbInfo.Visible ? "Подробнее <<<" : "Подробнее >>>";
                        this.Height = tbInfo.Visible ? MAXHEIGHT : MINHEIGHT;
                        break;

                case "Да":
                        DialogResult = DialogResult.Yes;
                        Close();
                        break;

                case "Нет":
                        DialogResult = DialogResult.No;
                        Close();
                        break;

                case "Повторить":
                        DialogResult = DialogResult.Retry;
                        Close();
                        break;

                case "Отмена":
                        DialogResult = DialogResult.None;
                        Close();
                        break;

                // These captions reuse Yes and No, so callers read a choice between them as Yes
                // for the first and No for the second.
                case "Ввести второго члена семьи":
                        DialogResult = DialogResult.Yes;
                        Close();
                        break;

                case "Зарегистрировать неполную семью":
                        DialogResult = DialogResult.No;
                        Close();
                        break;
                #region Выбор пола
                case "Мужской":
                        DialogResult = DialogResult.Yes;
                        Close();
                        break;

                case "Женский":
                        DialogResult = DialogResult.No;
                        Close();
                        break;
                #endregion
            }    
        }

        /// <summary>
        /// Runs once when ShowDialog first displays the form, after Show has filled the fields.
        /// </summary>
        private void ErrMsg_Load(object sender, EventArgs e)
        {
            //Title
            if (this.Text == "") this.Text = Application.ProductName;
            //Размеры по умолчанию
            if (!m_LargeWidth)
                this.Height = MINHEIGHT;

            //Сообщение
            LoadTextToTextBox(m_Text, tbText, m_TextSize);
            //Информация
            LoadTextToTextBox(m_Info, tbInfo, defaultTextSize);
            // tbInfo is filled but hidden; only the details button shows it.
            tbInfo.Visible = false;

            
            // flPanel flows right to left, so the first button created appears rightmost, and it
            // also gets the highest tab index. For Ask, "Нет" sits at the right and "Да" to its
            // left, and "Да" has focus.
            switch (m_Flag)
            {
                case ErrFlags.Stop:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Предупреждение.ico"];
                    //Подробнее
                    if (m_Info.Length > 0)
                    {
                        CreateButton("Подробнее >>>");
                    }
                    //Кнопки
                    CreateButton("OK").Select();
                    break;
                case ErrFlags.Error:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Ошибка.ico"];
                    //Подробнее
                    if (m_Info.Length > 0)
                    {
                        CreateButton("Подробнее >>>");
                    }
                    //Кнопки
                    CreateButton("OK").Select();
                    break;
                case ErrFlags.Info:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Информация.ico"];
                    //Подробнее
                    if (m_Info.Length > 0)
                    {
                        CreateButton("Подробнее >>>");
                    }
                    //Кнопки
                    CreateButton("OK").Select();
                    break;
                case ErrFlags.Ask:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Вопрос.ico"];
                    //Подробнее
                    if (m_Info.Length > 0)
                    {
                        CreateButton("Подробнее >>>");
                    }
                    //Кнопки
                    CreateButton("Нет");
                    CreateButton("Да").Select();
                    break;
                case ErrFlags.YesNoCancel:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Вопрос.ico"];
                    //Подробнее
                    if (m_Info.Length > 0)
                    {
                        CreateButton("Подробнее >>>");
                    }
                    //Кнопки
                    CreateButton("Отмена");
                    CreateButton("Нет");
                    CreateButton("Да").Select();
                    break; 
                case ErrFlags.YesNoRetry:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Вопрос.ico"];
                    //Подробнее
                    if (m_Info.Length > 0)
                    {
                        CreateButton("Подробнее >>>");
                    }
                    //Кнопки
                    CreateButton("Повторить");
                    CreateButton("Нет");
                    CreateButton("Да").Select();
                    break;
                case ErrFlags.AbortRetry:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Ошибка.ico"];
                    //Подробнее
                    if (m_Info.Length > 0)
                    {
                        CreateButton("Подробнее >>>");
                    }
                    //Кнопки
                    CreateButton("Отмена");
                    CreateButton("Повторить").Select();
                    break;
                // The four cases below never add the details button, even when m_Info has text.
                case ErrFlags.InputSecondMemberOrNot:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Вопрос.ico"];
                    //Кнопки
                    CreateButton("Ввести второго члена семьи").Select();
                    CreateButton("Зарегистрировать неполную семью");
                    break;
                case ErrFlags.MaleFemale:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Вопрос.ico"];
                    //Кнопки
                    CreateButton("Женский").Select();
                    CreateButton("Мужской");
                    break;
                case ErrFlags.YesCancel:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Вопрос.ico"];
                    //Кнопки
                    CreateButton("Да").Select();
                    CreateButton("Отмена");
                    break;
                case ErrFlags.EnterButtonName:
                    //Иконка
                    pbIcon.Image = ilIcons.Images["Вопрос.ico"];
                    //Кнопки
                    foreach (Pair<string, DialogResult> lb in m_NameButton)
                    {
                        // List order decides placement, so the last entry ends up leftmost.
                        Button b = CreateButton(lb.First);
                        // The match is by caption, so every entry that shares the last caption is
                        // selected in turn, and the last one created keeps focus.
                        if(lb.First == m_NameButton[m_NameButton.Count-1].First) 
                            b.Select();
                    }
                    break;
            }
        }

        /// <summary>
        /// Splits on "\n" and assigns the pieces to Lines, which joins them with
        /// Environment.NewLine, so bare line feeds show as line breaks. For example, "a\n\nb" gives
        /// "a", "", "b", and a trailing "\n" adds no empty last line.
        /// </summary>
        private void LoadTextToTextBox(string _Text, TextBox _textBox, double _TextSize)
        {
            // Keeps the control's font family and changes only the size.
            _textBox.Font = new Font(_textBox.Font.Name, (float)_TextSize);
            string redText = _Text;
            int paragraphSize = 0;
            List<string> lines = new List<string>();
            while (paragraphSize != -1)
            {
                paragraphSize = redText.IndexOf("\n");
                if (paragraphSize > -1)
                {
                    lines.Add(redText.Substring(0, paragraphSize));
                    redText = redText.Substring(paragraphSize + 1);
                }
            }
            if (redText.Length > 0)
            {
                lines.Add(redText);
            }
            // The list is empty only when the input is empty, and then the text is set directly.
            if (lines.Count > 0)
            {
                _textBox.Lines = lines.ToArray();
            }
            else
            {
                _textBox.Text = _Text;
            }
        }

        /// <summary>
        /// Creates the button, gives it the next lower tab index and the shared click handler, and
        /// adds it to the end of flPanel.
        /// </summary>
        private Button CreateButton(string _Caption)
        {
            Button b = new Button();
            b.Text = _Caption;
            b.AutoSize = true;
            b.TabIndex = m_TabIndex--;
            b.Click += new EventHandler(button_Click);
            flPanel.Controls.Add(b);
            return b;
        }

        private void ErrMsg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the flag as soon as the dialog closes; Show clears it again after ShowDialog
            // returns.
            ProgressObject.globalHideFlag = false;
        }
	
		#region LogError
		// Сообщение об ошибке
        static public void LogShownError(string _Message)
        {
            // Logs with the kind code "выводош", the same code ShowError uses.
            LogError(null, new LogErrorEventArgs("выводош", _Message));
        }
		// Сообщение об ошибке
        static public void LogUnShownError(string _Message)
        {
            // Same as LogShownError, but with the kind code "невывош".
            LogError(null, new LogErrorEventArgs("невывош", _Message));
        }

		// Сообщение об ошибке - будет выведено SHOW.
		static public string LogShownError( Exception ex, string callname )
		{
			// Unlike ShowError, the message is used unchanged and callname takes the place of the
			// caller's text. The formatted string is returned so the caller can show it.
			string mess = string.Format( "Ошибка {4} MESSAGE: {0}\n\n SOURCE: {1}\n\n STACK:{2}\n\n INNER EXCEPTION:{3}",
								ex.Message, ex.Source, ex.StackTrace, ex.InnerException == null ? "no" : ex.InnerException.Message, callname );

            LogError(null, new LogErrorEventArgs("выводош", mess ) );
			return mess;
        }
		// Сообщение об ошибке - не будет выведено SHOW.
        static public string LogUnShownError(Exception ex, string callname)
        {
            // Same format as the shown variant; only the kind code differs.
            string mess = string.Format("Ошибка {4} MESSAGE: {0}\n\n SOURCE: {1}\n\n STACK:{2}\n\n INNER EXCEPTION:{3}",
                                ex.Message, ex.Source, ex.StackTrace, ex.InnerException == null ? "no" : ex.InnerException.Message, callname);

            LogError(null, new LogErrorEventArgs("невывош", mess));
            return mess;
        }
		// Сообщение
		static public void LogEvent(string _ObjType_mc, int _obj_id, string _Notes)
		{
			// Forwards with a duration of 0.
			LogEvent(_ObjType_mc, _obj_id, _Notes, 0);
		}
		// Сообщение
		static public void LogEvent(string _ObjType_mc, int _obj_id, string _Notes, int _Duration)
		{
			// Uses the four-argument LogErrorEventArgs constructor, so the caller's object type
			// becomes the kind code in place of the error codes.
			LogError(null, new LogErrorEventArgs(_ObjType_mc, _Notes, _Duration, _obj_id));
		}
		#endregion

        /// <summary>
        /// Disposes the designer's container, which holds ilIcons, and then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }  
    }
}
