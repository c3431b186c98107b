using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Bankarama;
using Xunit;

/// <summary>
/// Drives the program's forms as a user does: keys and menu items go to the handlers that the
/// forms wire them to, and each modal dialog that opens is answered by the next step given.
/// </summary>
static class Ui
{
	const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	static Queue<Action<Form>> steps = new Queue<Action<Form>>();
	static List<Form> answered = new List<Form>();
	static List<string> unexpected = new List<string>();
	static Timer timer;
	static Exception failure;
	static DateTime lastAnswer;

	/// <summary>
	/// A new, empty HOME; returns the data folder that the program makes under it.
	/// </summary>
	public static string NewHome()
	{
		string home = Path.Combine(Path.GetTempPath(), "bankarama-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(home);
		Environment.SetEnvironmentVariable("HOME", home);
		return AppDataDir.getAppDataDir(Form1.APP_NAME, true);
	}

	public static string Home { get { return Environment.GetEnvironmentVariable("HOME"); } }

	/// <summary>
	/// Saves an account with an initial balance, as New Account does.
	/// </summary>
	public static Account SaveAccount(string dataDir, string name, decimal balance)
	{
		Account account = new Account(name, dataDir);
		account.SetInitialBalance(balance);
		account.SaveExternal();
		return account;
	}

	/// <summary>
	/// The account as its file holds it now.
	/// </summary>
	public static Account Saved(string name)
	{
		return Account.LoadExternal(name, AppDataDir.getAppDataDir(Form1.APP_NAME, false));
	}

	/// <summary>
	/// Opens the main window on a new HOME that holds one account, Checking.
	/// </summary>
	public static Form1 StartWith(decimal balance)
	{
		SaveAccount(NewHome(), "Checking", balance);
		return Start();
	}

	/// <summary>
	/// Opens the main window on the accounts already saved under HOME.
	/// </summary>
	public static Form1 Start()
	{
		Form1 form1 = new Form1();
		form1.Show();
		return form1;
	}

	public static object Call(object target, string method, params object[] args)
	{
		try
		{
			return target.GetType().GetMethod(method, ANY).Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}

	public static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, ANY).GetValue(target);
	}

	public static string Text(object form, string control)
	{
		return Get<Control>(form, control).Text;
	}

	/// <summary>
	/// Selects a menu item or soft key.
	/// </summary>
	public static void Click(object form, string item)
	{
		Get<MenuItem>(form, item).PerformClick();
	}

	/// <summary>
	/// Keys go to the named control, or to the form itself where control is null.
	/// </summary>
	static Control Target(object form, string control)
	{
		return control == null ? (Control)form : Get<Control>(form, control);
	}

	public static void Key(object form, string control, params Keys[] keys)
	{
		foreach (Keys key in keys)
			Call(Target(form, control), "OnKeyDown", new KeyEventArgs(key));
	}

	public static void KeyUp(object form, string control, Keys key)
	{
		Call(Target(form, control), "OnKeyUp", new KeyEventArgs(key));
	}

	public static void Type(object form, string control, string chars)
	{
		foreach (char c in chars)
			Call(Target(form, control), "OnKeyPress", new KeyPressEventArgs(c));
	}

	/// <summary>
	/// Keys on the main screen go to its off-screen text box, which hands them to the form.
	/// </summary>
	public static void Key(Form1 form1, params Keys[] keys) { Key(form1, "phantomTextBox", keys); }
	public static void Type(Form1 form1, string chars) { Type(form1, "phantomTextBox", chars); }

	/// <summary>
	/// The step that presses a message box's button; the box's text is kept in Messages.
	/// </summary>
	public static Action<Form> Button(string text)
	{
		return delegate(Form box)
		{
			Messages.Add(box.Text + ": " + Get<string>(box, "msgbox_text"));
			foreach (Control c in box.Controls)
				if (c is Button && c.Text == text)
				{
					((Button)c).PerformClick();
					return;
				}
			throw new InvalidOperationException("no button " + text + " in " + box.Text);
		};
	}

	public static List<string> Messages = new List<string>();

	/// <summary>
	/// Answers the modal dialogs that open from now on, one step each, in order. A dialog with no
	/// step left is closed and fails the test at Done.
	/// </summary>
	public static void Dialogs(params Action<Form>[] answers)
	{
		foreach (Action<Form> answer in answers)
			steps.Enqueue(answer);
		// A timer ticks on the thread that starts it, which is this test's.
		if (timer != null)
			timer.Dispose();
		timer = new Timer();
		timer.Interval = 20;
		timer.Tick += new EventHandler(timer_Tick);
		timer.Start();
	}

	static void timer_Tick(object sender, EventArgs e)
	{
		Form dialog = null;
		foreach (Form f in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
			if (f.Modal && f.Visible && !answered.Contains(f))
				dialog = f;
			else if (f.Modal && f.Visible && DateTime.Now > lastAnswer.AddSeconds(10))
			{
				// A step that should have closed its dialog did not.
				failure = failure ?? new InvalidOperationException(f.GetType().Name + " stayed open");
				f.DialogResult = DialogResult.Cancel;
			}
		if (dialog == null)
			return;
		answered.Add(dialog);
		lastAnswer = DateTime.Now;
		if (steps.Count == 0)
		{
			unexpected.Add(dialog.GetType().Name + " " + dialog.Text);
			dialog.DialogResult = DialogResult.Cancel;
			return;
		}
		// The step runs from the dialog's message loop rather than inside this tick, so that a
		// dialog it opens in turn is answered too.
		Action<Form> step = steps.Dequeue();
		dialog.BeginInvoke((MethodInvoker)delegate
		{
			try
			{
				step(dialog);
			}
			catch (Exception ex)
			{
				// A failed step closes its dialog, so the test goes on to fail at Done.
				failure = failure ?? ex;
				dialog.DialogResult = DialogResult.Cancel;
			}
		});
	}

	/// <summary>
	/// Checks that every step was taken and no other dialog opened.
	/// </summary>
	public static void Done()
	{
		if (timer != null) timer.Stop();
		int left = steps.Count;
		steps.Clear();
		answered.Clear();
		string[] others = unexpected.ToArray();
		unexpected.Clear();
		Exception failed = failure;
		failure = null;
		if (failed != null)
			throw failed;
		Assert.Empty(others);
		Assert.Equal(0, left);
	}
}
