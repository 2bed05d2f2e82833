/*
 * Builds and drives the job board of a company screen, plus the panel that shows the job in
 * progress. SetList opens the board and, when the city changed or a refresh is allowed, clears the
 * old cards and calls RefreshList, which gives each of the city's jobs a random trailer and reward
 * and creates one card per job. Clicking a card calls ShowJob, which shows the route and pins on
 * the menu map and arms the GetJob button. GetJob asks for confirmation and then copies the job
 * into Prefs.Job, or offers a rewarded ad when level or trailer is lacking. SetCurrentJobMenu and
 * Update then place the map tractor along the route spline at the current progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;

public partial class JobList : MonoBehaviour
{
    public GameObject sampleJob;
    /// <summary>
    /// Counts RefreshList calls; the countdown block is skipped while this is 0, so the first build
    /// has no delay.
    /// </summary>
    public int refreshedTime = 0;

    /// <summary>
    /// Jobs of the current build, looked up by JobID through GetJobByID; RefreshList clears and
    /// refills it.
    /// </summary>
    List<Job> jobs = new List<Job>();
    /// <summary>
    /// Trailer catalogue taken from the garage's TruckList in SetList; RefreshList indexes it with
    /// the random picks in levelList.
    /// </summary>
    TruckList.Truck[] trailers;
    /// <summary>
    /// Countdown value shown by SetBlock; it goes back to 3 whenever a countdown ends.
    /// </summary>
    int secondsLeft = 3;
    bool canRefresh;
    /// <summary>
    /// City the list was last built for; SetList compares it with Prefs.CurrentCity to decide
    /// whether to rebuild.
    /// </summary>
    string city;
    /// <summary>
    /// Job last passed to GetJob, kept so GetJobFromAd can take that job after an ad.
    /// </summary>
    int lastJobID;
    SplineController sc;
    Transform tractor;
    OrbitMap orbitNav;
    /// <summary>
    /// tracPos is the tractor position recorded when it is hidden; Update compares newTracPos with
    /// it to tell when the spline has moved the tractor.
    /// </summary>
    Vector3 tracPos, newTracPos;
    bool isDirectionCorrect, isPlacingTractor;
    /// <summary>
    /// Spline position, 0 to 1, that Update feeds to the SplineController while isPlacingTractor is
    /// true.
    /// </summary>
    float pos;

    public static IEnumerator WaitForRealTime(float delay)
    {
        // Uses realtimeSinceStartup, which Time.timeScale does not affect, so the wait still ends
        // while the game is paused or slowed.
        float endTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < endTime)
        {
            // Yields once per frame until the end time is reached.
            yield return 0;
        }
    }
    [System.Serializable]
    public partial class Job
    {
        // Here we keep information of job
        public string To, From, Name, Load;
        public int JobID, Km, RequiredLevel;
        public float Reward;
        public Sprite TrailerSprite;
    }
    /// <summary>
    /// Counts secondsLeft down once per real second and updates the label. At 0 it hides the block
    /// and resets to 3, so every countdown runs 3 seconds from a full counter.
    /// </summary>
    IEnumerator SetBlock() {
        yield return StartCoroutine(WaitForRealTime(1f));
        secondsLeft --;
        this.transform.Find("Jobs/Header/Block/Text").GetComponent<Text>().text = secondsLeft.ToString();
        if(secondsLeft == 0) {
            this.transform.Find("Jobs/Header/Block").gameObject.SetActive(false);
            this.transform.Find("Jobs/Header/Block/Text").GetComponent<Text>().text = 3.ToString();
            secondsLeft = 3;
        } else {
            // Each call waits one second and starts itself again, so a full run is three chained
            // coroutines: 3 goes to 2, then 1, then 0.
            StartCoroutine(SetBlock());
        }
    }
    public void RefreshList()
    {
        // This method is called when we enter to company, and when new job is generated

        // Initial variables
        if (Prefs.CurrentCity == string.Empty)
        {
            // With no current city there is no SetCity to read, so the list is left unchanged.
            return;
        }
        // i counts cards plus one and sets the content height; initialPosition is the y of the
        // next card.
        int i = 1;
        int initialPosition = -175;
        int level = Prefs.Level;
        jobs.Clear();
        string currentCity = Prefs.CurrentCity;

        // We get all jobs within our city as an array
        SetCity.Job[] jobsArray;
        // Looks up the SetCity component on the object named after the current city; its jobs
        // array gives destination and distance for each job.
        jobsArray = GameObject.Find("Areas/Cities/" + Prefs.CurrentCity).GetComponent<SetCity>().jobs;

        int jobID = 0;
        List<int> levelList = new List<int>();
        // Counts the trailers whose Level is at most the player's level; the random picks below
        // take indexes 0 to maxLevelTrailer - 1.
        int maxLevelTrailer = 0;
        foreach (var item in trailers)
        {
            if (level >= item.Level)
            {
                maxLevelTrailer++;
            }
        }
        // Runs jobsArray.Length + 1 times, so levelList has an entry for each jobID from 1 to
        // Length read below; entry 0 is not read.
        for (int i1 = 0; i1 <= jobsArray.Length; i1++)
        {
            int rand;
            rand = Random.Range(0, maxLevelTrailer);
            int tries = 0;
            // Tries to keep each pick different from earlier ones, but after 11 more draws it
            // takes the last one, so repeats occur when fewer trailers qualify than there are
            // jobs.
            while (levelList.Contains(rand))
            {
                rand = Random.Range(0, maxLevelTrailer);
                tries += 1;
                if (tries > 10)
                {
                    tries = 0;
                    break;
                }
            }
            levelList.Add(rand);
        }
        

        int n = jobsArray.Length;
        System.Random rng = new System.Random();

    // Shuffles all jobs randomly
        while (n > 1)
            {
            n--;
            int k = rng.Next(n + 1);
            SetCity.Job _jobValue =  jobsArray[k];
            jobsArray[k] = jobsArray[n];
            jobsArray[n] = _jobValue;
            }
        // Job IDs start at 1, matching levelList above and leaving 0 for "no job" in
        // Prefs.Job.JobID.
        jobID = 1;
        // Turn array to a list
        foreach (var item in jobsArray)
        {
            TruckList.Truck trailer = trailers[levelList[jobID]];
            // Reward is Km times a random rate from 8 to 12.1, plus 2% per trailer level. With 100
            // km, a rate of 10 and a level 5 trailer: 1000 + 1000 * 0.1 = 1100.
            float reward = item.Km * Random.Range(8f, 12.1f);
            reward += reward * (trailer.Level / 50f);
            // Name and Load both hold the trailer name; GetJob and the panel use Name to check
            // ownership and find the trailer image.
            jobs.Add(new Job { To = item.City.ToString(), From = currentCity, JobID = jobID, Km = item.Km, RequiredLevel = trailer.Level, Reward = reward, Name = trailer.Name, Load = trailer.Name, TrailerSprite = trailer.Image });
            jobID += 1;
        }

        // this creates UI
        foreach (var item in jobs)
        {
            GameObject jobButton = Instantiate(sampleJob, this.transform.Find("Jobs/ScrollView/Viewport/Content"));
            jobButton.SetActive(true);
            // The card name "Job" + ID is how ShowJob finds the card to highlight.
            jobButton.name = "Job" + item.JobID;
            jobButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, initialPosition);
            jobButton.transform.Find("Header/Text").GetComponent<Text>().text = "To " + item.To;
            jobButton.transform.Find("Reward/Value").GetComponent<Text>().text = TsTools.MoneyStr(item.Reward);
            jobButton.transform.Find("Distance/Value").GetComponent<Text>().text = item.Km + " KM";
            jobButton.transform.Find("Load/Value").GetComponent<Text>().text = item.Load;
            // Rating is reward per km, for example 1100 / 100 gives 11 per KM.
            jobButton.transform.Find("Rating").GetComponent<Text>().text = TsTools.MoneyStr(item.Reward / item.Km, true) + " / KM";
            // The level badge is hidden when the player's level is enough; otherwise it shows the
            // level required.
            if (level >= item.RequiredLevel)
            {
                jobButton.transform.Find("Lvl").gameObject.SetActive(false);
            }
            else
            {

                jobButton.transform.Find("Lvl/Text").GetComponent<Text>().text = "Lvl " + item.RequiredLevel;
            }
            // The Ok marker is shown only when the level is enough and the trailer is bought;
            // otherwise the card's NotOk state is left as set in the sample.
            if (level >= item.RequiredLevel && Prefs.GetTruckBought(item.Name))
            {
                jobButton.transform.Find("IsOk/Ok").gameObject.SetActive(true);
                jobButton.transform.Find("IsOk/NotOk").gameObject.SetActive(false);
            }
            jobButton.transform.Find("Trailer").GetComponent<Image>().sprite = item.TrailerSprite;
            jobButton.GetComponent<Button>().onClick.RemoveAllListeners();
            // Since C# 5 the foreach variable is new on each pass, so each card's delegate keeps
            // its own item.JobID.
            jobButton.GetComponent<Button>().onClick.AddListener(delegate {
                ShowJob(item.JobID, false);
            });
            i += 1;
            // Cards are placed 168 units apart starting at y -175.
            initialPosition += -168;
        }

        // Height is 170 per card, since i - 1 equals the card count; four jobs give 680.
        this.transform.Find("Jobs/ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(1, ((i - 1) * 170));
        // Clears any earlier selection, map route and GetJob listener so they don't belong to a
        // job from the old list.
        CancelSelection();
        // Every refresh after the first shows the block and starts the 3 second countdown that
        // hides it.
        if(refreshedTime != 0) {
            StartCoroutine(SetBlock());
            this.transform.Find("Jobs/Header/Block").gameObject.SetActive(true);
        }
        refreshedTime += 1; // just a check for not delay when entered company at the first time
    }

    public void SetList()
    {
        this.transform.Find("Jobs").gameObject.SetActive(true);
        // Scrolls the list back to the top each time the board opens.
        this.transform.Find("Jobs/ScrollView/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        this.transform.Find("Company").gameObject.SetActive(false);
        this.transform.Find("Panel").gameObject.SetActive(false);
        // Rebuilds only when canRefresh is set or the player is now in a different city than at
        // the last build.
        if (!canRefresh && city == Prefs.CurrentCity)
        {
            return;
        }
        // Clears the flag so opening the board again in the same city keeps the current jobs.
        canRefresh = false;
        // Destroy takes effect at the end of the frame, so the old cards are still children while
        // RefreshList adds new ones; renamed, they no longer answer to the new cards' "Job" + ID.
        foreach (Transform item in this.transform.Find("Jobs/ScrollView/Viewport/Content"))
        {
            item.name = string.Empty;
            Destroy(item.gameObject);
        }
        
        // Reads the trailer catalogue before RefreshList, which indexes it.
        trailers = this.transform.parent.Find("Garage/Garage").GetComponent<TruckList>().Trailers;
        city = Prefs.CurrentCity;
        if (Prefs.CurrentCity != string.Empty)
        {
            // GoToCity is shown instead of a list when the player is in no city.
            this.transform.Find("Jobs").transform.Find("GoToCity").gameObject.SetActive(false);
            RefreshList();
        }
        else
        {
            this.transform.Find("Jobs").transform.Find("GoToCity").gameObject.SetActive(true);
        }
    }

    private void ShowJob(int JobID, bool sure)
    {
        // JobID comes from a card built by RefreshList, so it is in the jobs list.
        Job job = GetJobByID(JobID);
        string endPoint = job.To;
        string startPoint = job.From;

        // Clears the highlight on every card so only the chosen card is highlighted.
        foreach (Transform item in this.transform.Find("Jobs/ScrollView/Viewport/Content").transform)
        {
            item.GetComponent<Image>().enabled = false;
        }

        this.transform.Find("Jobs/ScrollView/Viewport/Content/Job" + JobID).GetComponent<Image>().enabled = true;

        foreach (Transform item in GameObject.Find("Assets/MenuNavigation/Navs").transform)
        {
            // A route object is shown when its name holds both city names, in either order.
            if (item.name.Contains(endPoint) && item.name.Contains(startPoint))
            {
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        // Resets every pin to its plain image before marking the destination.
        foreach (Transform item in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
        {
            item.Find("To").gameObject.SetActive(false);
            item.Find("Image").gameObject.SetActive(true);
        }

        GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + endPoint + "/To").gameObject.SetActive(true);
        GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + endPoint + "/Image").gameObject.SetActive(false);
        this.transform.Find("Jobs/GetJob/Button").GetComponent<Button>().interactable = true;
        // Removes the earlier listener so GetJob is bound to this job only.
        this.transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.RemoveAllListeners();
        this.transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.AddListener(delegate {
            GetJob(JobID, false, false);
        });
    }

    /// <summary>
    /// Undoes what ShowJob sets: the GetJob button is disabled and unbound, routes hidden, pins
    /// reset and card highlights cleared.
    /// </summary>
    public void CancelSelection()
    {
        this.transform.Find("Jobs/GetJob/Button").GetComponent<Button>().interactable = false;
        this.transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.RemoveAllListeners();
        foreach (Transform item in GameObject.Find("Assets/MenuNavigation/Navs").transform)
        {
            item.gameObject.SetActive(false);
        }
        foreach (Transform item in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
        {
            item.Find("To").gameObject.SetActive(false);
            item.Find("Image").gameObject.SetActive(true);
        }
        foreach (Transform item in this.transform.Find("Jobs/ScrollView/Viewport/Content").transform)
        {
            item.GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Confirmation runs in two steps: with sure false it opens the Warn/Sure dialog, whose Yes
    /// button calls GetJob again with sure true. isRewarded skips the level and trailer check after
    /// an ad.
    /// </summary>
    private void GetJob(int JobID, bool sure, bool isRewarded)
    {
        Job job = GetJobByID(JobID);
        // Stored for every attempt, so the ad path in GetJobFromAd takes this job.
        lastJobID = JobID;
        bool isLvlOk = Prefs.Level >= job.RequiredLevel;
        bool isTrailerOk = Prefs.GetTruckBought(job.Name);
        if ((isLvlOk && isTrailerOk) || isRewarded)
        {
            if (!sure)
            {
                this.transform.Find("Jobs/Warn").gameObject.SetActive(true);
                this.transform.Find("Jobs/Warn/Sure").gameObject.SetActive(true);
                this.transform.Find("Jobs/Warn/NotOk").gameObject.SetActive(false);
                this.transform.Find("Jobs/Warn/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                this.transform.Find("Jobs/Warn/Sure/Yes").GetComponent<Button>().onClick.AddListener(delegate {
                    GetJob(JobID, true, false);
                });
            }
            else
            {
                // Sets Prefs.Job.JobID first; a nonzero JobID is what SetCurrentJobMenu takes as a
                // job in progress.
                Prefs.Job.JobID = JobID;
                this.transform.Find("Jobs/Warn").gameObject.SetActive(false);
                this.transform.Find("Jobs").gameObject.SetActive(false);
                this.transform.Find("Panel").gameObject.SetActive(true);
                Prefs.Job.Name = job.Name;
                Prefs.Job.From = job.From;
                Prefs.Job.To = job.To;
                Prefs.Job.Km = job.Km;
                Prefs.Job.Reward = job.Reward;
                // Takes the start time from the TOD_Sky cycle ticks.
                Prefs.Job.Time = FindObjectOfType<TOD_Sky>().Cycle.Ticks;
                Prefs.IsTrailerContacted = false;
                Camera.main.GetComponent<Init>().SpawnTrailer();

                Camera.main.GetComponent<Init>().SetNavigation(true, false);
                // Runs after Prefs.Job is filled, because it reads it to draw the route and
                // progress.
                SetCurrentJobMenu();
                
                // Hides the jobs object in the current city's repair area on the world map while a
                // job is active; CancelJob shows it again.
                GameObject.Find("Map").transform.Find("Cities/" + Prefs.CurrentCity + "/" + Prefs.CurrentCity + "Repair/Jobs").gameObject.SetActive(false);
            }
        }
        else
        {
            // The message names what is missing: level, trailer or both.
            if(!isLvlOk && !isTrailerOk) {
                this.transform.Find("Jobs/Warn/NotOk/Text").GetComponent<Text>().text = "You need to be Level " + job.RequiredLevel + " and a trailer suitable for this job \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>";
            } else if (!isLvlOk) {
                this.transform.Find("Jobs/Warn/NotOk/Text").GetComponent<Text>().text = "You need to be Level " + job.RequiredLevel + " to get this job \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>";
            } else if(!isTrailerOk) {
                this.transform.Find("Jobs/Warn/NotOk/Text").GetComponent<Text>().text = "You don't own a trailer suitable for this job, you can buy this trailer from garage \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>";
            }
            this.transform.Find("Jobs/Warn/NotOk/Ad/Text").GetComponent<Text>().text = "Watch An Ad";
            // Re-enables the ad button each time the warning opens.
            this.transform.Find("Jobs/Warn/NotOk/Ad").GetComponent<Button>().interactable = true;

            this.transform.Find("Jobs/Warn").gameObject.SetActive(true);
            this.transform.Find("Jobs/Warn/NotOk").gameObject.SetActive(true);
            this.transform.Find("Jobs/Warn/Sure").gameObject.SetActive(false);
        }
    }

    public void CancelJob()
    {
        // The order matters: JobID is set to 0 before SetCurrentJobMenu so the panel shows NoJob,
        // while Prefs.Job.To is kept so the park spot for that destination can still be found and
        // destroyed.
        FindObjectOfType<RCC_CarControllerV3>().transform.Find("Static").gameObject.SetActive(true);
        Prefs.Job.JobID = 0;
        Destroy(GameObject.FindWithTag("Trailer"));
        // The penalty is one fifth of the reward; a 1100 reward costs 220, the amount named in the
        // cancel dialog.
        Prefs.Money -= Prefs.Job.Reward/5f;
        this.transform.Find("Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);

        Prefs.IsTrailerContacted = false;

        GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
        // The truck arrow is hidden only when the object is found.
        if (GameObject.Find("Truck/Arrow"))
        {
            GameObject.Find("Truck/Arrow").gameObject.SetActive(false);
        }
        Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
        SetCurrentJobMenu();
        Destroy(GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.To + "/ParkSpot(Clone)"));
        // Finish Job
        Prefs.TrailerDamage = 1;
        
        Camera.main.GetComponent<Init>().FinishJob();
        // Shows the repair area's jobs object again, but only when the player is in a city.
        if (Prefs.CurrentCity != string.Empty)
        {
            GameObject.Find("Map").transform.Find("Cities/" + Prefs.CurrentCity + "/" + Prefs.CurrentCity + "Repair/Jobs").gameObject.SetActive(true);
        }
        // End
        Resources.UnloadUnusedAssets();
    }

    public void WatchAd() {
        RewardedAdsManager rewardedAdsManager = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
        // Marks the ad as a "GetJob" ad before ShowAd.
        rewardedAdsManager.type = "GetJob";
        rewardedAdsManager.ShowAd();
    }
    
    /// <summary>
    /// With getJobNow true it closes the JobFromAd dialog and takes lastJobID with the checks
    /// skipped; otherwise it swaps the warning for that dialog.
    /// </summary>
    public void GetJobFromAd(bool getJobNow)
    {
        if (getJobNow) {
            this.transform.Find("Jobs/JobFromAd").gameObject.SetActive(false);
            GetJob(lastJobID, true, true);
        }
        else
        {
            this.transform.Find("Jobs/Warn").gameObject.SetActive(false);
            this.transform.Find("Jobs/JobFromAd").gameObject.SetActive(true);
        }

    }

    private void Awake() {
        // Caches the menu map tractor and its SplineController; SetCurrentJobMenu finds them again
        // when tractor is null.
        sc = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").GetComponent<SplineController>();
        tractor = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").transform;
    }

    public void SetCurrentJobMenu()
    {
        if(tractor == null)
        { 
            tractor = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").transform;
            sc = tractor.GetComponent<SplineController>();
        }
        // Hides the tractor and records its position; Update shows it again once the spline has
        // moved it, so it never appears at its old place.
        tractor.gameObject.SetActive(false);
        tracPos = tractor.transform.position;
        orbitNav = this.transform.Find("Nav/RawImage").GetComponent<OrbitMap>();
        // Sets the map camera's default distance and orbit; the branches below change them for a
        // city or a route.
        orbitNav.distance = 70;
        orbitNav.m_orbitX = 1039;
        orbitNav.m_orbitY = -1065;

        foreach (Transform item in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
        {
            item.Find("To").gameObject.SetActive(false);
            item.Find("Image").gameObject.SetActive(true);
            item.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }

        if (Prefs.CurrentCity != string.Empty)
        {
            // Tints the pin of the current city.
            GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity + "/Image").GetComponent<Image>().color = new Color32(83, 255, 0, 255);
        }
        // JobID 0 means no job: the progress panel is reset, routes and tractor hidden, the
        // dashboard label cleared.
        if (Prefs.Job.JobID == 0)
        {
            this.transform.Find("Panel/NoJob").gameObject.SetActive(true);
            this.transform.Find("Panel/CurrentJob").gameObject.SetActive(false);
            this.transform.Find("Panel/CurrentJob/Perc").GetComponent<Slider>().value = 0;
            this.transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(false);
            GameObject.Find("Assets/MenuNavigation").transform.Find("Tractor").gameObject.SetActive(false);

            foreach (Transform item in GameObject.Find("Assets/MenuNavigation/Navs").transform)
            {
                item.gameObject.SetActive(false);
            }
            GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = string.Empty;

            if (Prefs.CurrentCity != string.Empty)
            {
                // Centers the map on the current city's pin, shifted by fixed offsets.
                orbitNav.m_orbitX = GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity).transform.position.x - 17000;
                orbitNav.m_orbitY = GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity).transform.position.z + (-332);
                orbitNav.distance = 50;
            }
        }
        else
        {
            string endPoint = Prefs.Job.To;
            string startPoint = Prefs.Job.From;
            CurvySpline routeSpline = null;
            isDirectionCorrect = false;
            foreach (Transform item in GameObject.Find("Assets/MenuNavigation/Navs").transform)
            {
                if (item.name.Contains(endPoint) && item.name.Contains(startPoint))
                {
                    item.gameObject.SetActive(true);
                    routeSpline = item.GetComponent<CurvySpline>();
                    // A route counts as forward when its name starts with the start city;
                    // otherwise the tractor runs it backward.
                    if (item.name.StartsWith(startPoint))
                    {
                        isDirectionCorrect = true;
                    }
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }

            GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + endPoint + "/To").gameObject.SetActive(true);
            GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + endPoint + "/Image").gameObject.SetActive(false);
            // The tractor follows the one route shown; if none matches, the spline is null.
            sc.Spline = routeSpline;

            Transform endPointT = GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + endPoint).transform;
            Transform startPointT = GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + startPoint).transform;
            // Centers the map on the midpoint of the two pins, with the same offsets as for a
            // single city.
            orbitNav.m_orbitX = ((endPointT.position.x + startPointT.position.x) / 2) - 17000;
            orbitNav.m_orbitY = ((endPointT.position.z + startPointT.position.z) / 2) + (-332);
            orbitNav.distance = 50;

            if (!isDirectionCorrect)
            {
                sc.OrientationAxis = OrientationAxisEnum.Backward;
            }
            else
            {
                sc.OrientationAxis = OrientationAxisEnum.Forward;
            }

            // Set Make up
            Init init = Camera.main.GetComponent<Init>();
            float _km = Prefs.Job.Km;
            float perc = init.navPercent;
            // Distance left from navPercent: with 200 km and 30% done, floor(200 - 2 * 30) = 140.
            float kmLeft = Mathf.Floor(_km - ((_km / 100) * perc));
            this.transform.Find("Panel/CurrentJob/Perc").GetComponent<Slider>().value = perc;
            this.transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").GetComponent<Text>().text = kmLeft + " KM";
            // Below 15% progress the fill bar is too short for the km label, so the label is
            // hidden.
            if(perc < 15)
            {
                this.transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(false);
            } else
            {
                this.transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(true);
            }
            // Spline position from progress: forward at 30% gives 0.3, backward gives 1 - 0.3 =
            // 0.7. A negative value is made positive.
            pos = ((isDirectionCorrect ? 0 : 1) - perc / 100);
            if (pos < 0) {
                pos = pos * (-1);
            }

            // Starts the placing loop in Update.
            isPlacingTractor = true;
            this.transform.Find("Panel/NoJob").gameObject.SetActive(false);
            this.transform.Find("Panel/CurrentJob").gameObject.SetActive(true);
            // Finds the trailer image by matching names; if several match, the last one wins.
            foreach (TruckList.Truck item in this.transform.parent.Find("Garage/Garage").GetComponent<TruckList>().Trailers)
            {
                if (item.Name == Prefs.Job.Name)
                {
                    this.transform.Find("Panel/CurrentJob/Trailer").GetComponent<Image>().sprite = item.Image;
                }
            }
            this.transform.Find("Panel/CurrentJob/Path").GetComponent<Text>().text = Prefs.Job.From + " to " + Prefs.Job.To;
            this.transform.Find("Panel/CurrentJob/Reward/Value").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Job.Reward);
            this.transform.Find("Panel/CurrentJob/Km/Value").GetComponent<Text>().text = Prefs.Job.Km + " KM";
            // Shows 100 - floor(TrailerDamage * 100); TrailerDamage 0.85 shows 15 and 1 shows 0.
            this.transform.Find("Panel/CurrentJob/CargoDamage/Value").GetComponent<Text>().text = "% " + (100 - Mathf.Floor(Prefs.TrailerDamage * 100));
            // Reward per km, cut to a whole number; 1100 over 100 km shows $ 11.
            this.transform.Find("Panel/CurrentJob/KMP/Value").GetComponent<Text>().text = "$ " + (int)(Prefs.Job.Reward / Prefs.Job.Km);

            this.transform.Find("Panel/CurrentJob/Warn/Sure/Text").GetComponent<Text>().text = "Do you want to Cancel Job \r\nfor a penalty of " + TsTools.MoneyStr(Prefs.Job.Reward / 5) + "?";
            GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = "To: " + Prefs.Job.To + ", " + TsTools.MoneyStr(Prefs.Job.Reward);
        }
    }

    private void Update() {
        // Each frame the stored position is written to the controller and nudged by 0.00001 in the
        // route's direction. When the tractor leaves the position recorded in SetCurrentJobMenu,
        // it is shown and placing stops.
        if (isPlacingTractor) {
            sc.InitialPosition = pos;
            if (isDirectionCorrect) {
                pos += 0.00001f;
            } else {
                pos -= 0.00001f;
            }
            newTracPos = tractor.transform.position;
            if (newTracPos != tracPos) {
                tractor.gameObject.SetActive(true);
                isPlacingTractor = false;
            }
        }
    }

    /// <summary>
    /// Linear search of the current list; returns null when no job has that ID.
    /// </summary>
    private Job GetJobByID(int ID)
    {
        foreach (var item in jobs)
        {
            if (item.JobID == ID)
            {
                return item;
            }
        }
        return null;
    }
}
