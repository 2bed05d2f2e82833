/*
 * Drives the dashboard's speed, gear, RPM, clock and fuel displays from the found car controller.
 * Start sets units and a cached number table, then runs LateDisplay. LateDisplay calls GetValues
 * every 0.1 s and GetValues2 every 70th pass. GetValues2 applies the consumption that GetValues
 * has summed and raises the low-fuel and run-out handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Dashboard Inputs")]
public partial class RCC_DashboardInputs : MonoBehaviour
{
	public Text SpeedType, KMHLabel, KMHLabelInside, GearLabel, GearLabelInside, Hour;
	public GameObject RPMNeedle, KmhNeedle;
	public Image FuelGuage;
	public bool isInside;

	private RCC_CarControllerV3 currentCarController;
	private TOD_Sky sky;
	private bool isKmh = true;
	private string[] _kmhStrings;
	private int ticks;
	private WaitForSeconds shortWait = new WaitForSeconds(0.1f);
	private float RPMNeedleRotation, KMHNeedleRotation, totalConsumption;
	private bool messageShown, isFuelRunOut;

	private void Start()
	{
		// Takes whichever controller FindObjectOfType returns; GetVehicle and SetLabels can
		// replace it later.
		this.currentCarController = UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3>();
		this.sky = UnityEngine.Object.FindObjectOfType<TOD_Sky>();
		if (RCC_Settings.Instance.units != RCC_Settings.Units.KMH)
		{
			this.SpeedType.text = "MPH";
		}
		// The MPH label is already set by now, but with UI type None the object is disabled before
		// the coroutine starts, so nothing updates.
		if (RCC_Settings.Instance.uiType == RCC_Settings.UIType.None)
		{
			base.gameObject.SetActive(false);
			base.enabled = false;
			return;
		}
		if (RCC_Settings.Instance.units == RCC_Settings.Units.MPH)
		{
			this.isKmh = false;
		}
		// Cached strings cover 0..199 only; index 200 stays null. Both paths format directly above
		// 199.
		this._kmhStrings = new string[201];
		for (int i = 0; i < 200; i++)
		{
			this._kmhStrings[i] = i.ToString();
		}
		base.StartCoroutine(this.LateDisplay());
		this.SetLabels();
	}

	public void SetLabels()
	{
		this.currentCarController = UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3>();
		// Restores the gauge from the saved fuel level.
		this.FuelGuage.fillAmount = Prefs.Fuel;
	}

	private IEnumerator LateDisplay()
	{
		for (;;)
		{
			this.GetValues();
			// ticks starts at 0 and is incremented after this check, so GetValues2 first runs on
			// the 71st pass, then every 70th, about seven seconds apart.
			if (this.ticks == 70)
			{
				this.GetValues2();
				this.ticks = 0;
			}
			this.ticks++;
			yield return this.shortWait;
		}
	}

	public void GetVehicle(RCC_CarControllerV3 rcc)
	{
		// Controllers whose name contains "Clone" are ignored.
		if (!rcc.name.Contains("Clone"))
		{
			this.currentCarController = rcc;
		}
	}

	private void GetValues()
	{
		if (this.isInside)
		{
			if (this.isKmh)
			{
				this.KMHLabelInside.text = ((this.currentCarController.speed <= 199f) ? this._kmhStrings[(int)this.currentCarController.speed] : ((int)this.currentCarController.speed).ToString());
			}
			else
			{
				// Converts with 0.62, e.g. speed 100 gives 62 and shows the cached "62".
				this.KMHLabelInside.text = ((this.currentCarController.speed * 0.62f <= 199f) ? this._kmhStrings[(int)(this.currentCarController.speed * 0.62f)] : ((int)(this.currentCarController.speed * 0.62f)).ToString());
			}
		}
		else if (this.isKmh)
		{
			this.KMHLabel.text = ((this.currentCarController.speed <= 199f) ? this._kmhStrings[(int)this.currentCarController.speed] : ((int)this.currentCarController.speed).ToString());
		}
		else
		{
			this.KMHLabel.text = ((this.currentCarController.speed * 0.62f <= 199f) ? this._kmhStrings[(int)(this.currentCarController.speed * 0.62f)] : ((int)(this.currentCarController.speed * 0.62f)).ToString());
		}
		if (!this.currentCarController.changingGear)
		{
			int gear = 0;
			// Shifted by one before mapping, e.g. currentGear 0 hits case 1 and shows "D2". A gear
			// outside the cases leaves gear at 0, so "D0".
			switch (this.currentCarController.currentGear + 1)
			{
			case 1:
				gear = 2;
				break;
			case 2:
				gear = 5;
				break;
			case 3:
				gear = 6;
				break;
			case 4:
				gear = 8;
				break;
			case 5:
				gear = 10;
				break;
			case 6:
				gear = 11;
				break;
			case 7:
				gear = 12;
				break;
			}
			if (this.isInside)
			{
				// Any direction other than 1 shows "R"; "N" is shown instead while a gear change
				// is in progress.
				this.GearLabelInside.text = ((this.currentCarController.direction != 1) ? "R" : ("D" + gear));
			}
			else
			{
				this.GearLabel.text = ((this.currentCarController.direction != 1) ? "R" : ("D" + gear));
			}
		}
		else if (this.isInside)
		{
			this.GearLabelInside.text = "N";
		}
		else
		{
			this.GearLabel.text = "N";
		}
		// The needle's z angle is 100 - engineRPM / 70, e.g. 7000 RPM gives 0.
		this.RPMNeedleRotation = this.currentCarController.engineRPM / 70f;
		this.RPMNeedle.transform.eulerAngles = new Vector3(this.RPMNeedle.transform.eulerAngles.x, this.RPMNeedle.transform.eulerAngles.y, -this.RPMNeedleRotation + 100f);
		if (this.KmhNeedle)
		{
			// The needle's z angle is 136 - speed * 1.6, e.g. speed 85 gives 0.
			this.KMHNeedleRotation = this.currentCarController.speed * 1.6f;
			this.KmhNeedle.transform.eulerAngles = new Vector3(this.KmhNeedle.transform.eulerAngles.x, this.KmhNeedle.transform.eulerAngles.y, -this.KMHNeedleRotation + 136f);
		}
		// Consumption accumulates here on every pass and is only subtracted from the gauge in
		// GetValues2.
		this.totalConsumption += this.currentCarController.currentConsumption * 4f;
	}

	private void GetValues2()
	{
		string hours = ((int)this.sky.Cycle.Hour).ToString();
		// Turns the fractional hour into minutes, e.g. 13.75 gives "13" and 75 hundredths, which
		// becomes 75 * 60 / 100 = 45, shown as "13:45".
		double hundredths = (int)((this.sky.Cycle.Hour - Math.Floor(this.sky.Cycle.Hour)) * 100.0);
		this.Hour.text = hours + ":" + (hundredths * 60.0 / 100.0).ToString("00");
		// Each warning fires once each time the gauge falls below its mark, kept by the
		// messageShown and isFuelRunOut flags, which clear while the gauge is above it.
		if (this.FuelGuage.fillAmount >= 0.3)
		{
			this.messageShown = false;
		}
		if (this.FuelGuage.fillAmount >= 0.01)
		{
			this.isFuelRunOut = false;
		}
		// The flags above are cleared from the level before this subtraction, and the accumulated
		// consumption is reset so it is applied only once.
		this.FuelGuage.fillAmount = this.FuelGuage.fillAmount - this.totalConsumption;
		this.totalConsumption = 0f;
		if (!this.messageShown && this.FuelGuage.fillAmount < 0.3)
		{
			this.ShowFuelMessage();
		}
		if (!this.isFuelRunOut && this.FuelGuage.fillAmount < 0.01)
		{
			this.FuelRunOut();
		}
		if (this.currentCarController.speed > 250f)
		{
			GameObject.Find("UI").transform.Find("RescueMenu").GetComponent<RescueTruck>().Rescue(true);
		}
	}

	private void FuelRunOut()
	{
		GameObject.Find("UI/DashBoard/Fuel/Message").gameObject.SetActive(false);
		this.FuelGuage.transform.parent.Find("FuelRunOut").gameObject.SetActive(true);
		if (this.currentCarController.engineRunning)
		{
			this.currentCarController.KillOrStartEngine(false);
		}
		this.isFuelRunOut = true;
		// Also sets the flag on the DashboardButtons component of this object.
		base.GetComponent<DashboardButtons>().isWreckOrFuelOut = true;
	}

	private void ShowFuelMessage()
	{
		Transform message = this.FuelGuage.transform.parent.Find("Message").transform;
		message.Find("Image/Text").GetComponent<Text>().text = "Low fuel!";
		message.gameObject.SetActive(true);
		// The message is hidden again after ten seconds by HideFuelMessage.
		base.StartCoroutine(this.HideFuelMessage());
		this.messageShown = true;
	}

	private IEnumerator HideFuelMessage()
	{
		yield return new WaitForSeconds(10f);
		GameObject.Find("UI/DashBoard/Fuel/Message").gameObject.SetActive(false);
	}
}
