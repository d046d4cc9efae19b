// The functions the C# code calls by name through IJSRuntime.

window.indexedDBInterop = {
    open: (dbName, version, storeName) => new Promise((resolve, reject) => {
        const request = version ? indexedDB.open(dbName, version) : indexedDB.open(dbName);
        request.onupgradeneeded = () => {
            if (storeName && !request.result.objectStoreNames.contains(storeName)) {
                request.result.createObjectStore(storeName, { autoIncrement: true });
            }
        };
        request.onsuccess = () => resolve(request.result);
        request.onerror = () => reject(request.error);
    }),
    openDatabase: async (dbName, version) => { (await indexedDBInterop.open(dbName, version)).close(); },
    withStore: async (dbName, storeName, mode, work) => {
        let db = await indexedDBInterop.open(dbName);
        if (!db.objectStoreNames.contains(storeName)) {
            const version = db.version + 1;
            db.close();
            db = await indexedDBInterop.open(dbName, version, storeName);
        }
        return new Promise((resolve, reject) => {
            const request = work(db.transaction(storeName, mode).objectStore(storeName));
            request.onsuccess = () => { resolve(request.result); db.close(); };
            request.onerror = () => { reject(request.error); db.close(); };
        });
    },
    addObjectToStore: (dbName, storeName, data) =>
        indexedDBInterop.withStore(dbName, storeName, "readwrite", store => store.add(data)).then(() => undefined),
    getAllObjectsFromStore: (dbName, storeName) =>
        indexedDBInterop.withStore(dbName, storeName, "readonly", store => store.getAll())
};

window.clickListener = {
    firstClick: dotNetRef => document.addEventListener("click",
        () => dotNetRef.invokeMethodAsync("OnFirstClick"), { once: true })
};

async function requestMediaPermission(constraints) {
    try {
        const stream = await navigator.mediaDevices.getUserMedia(constraints);
        stream.getTracks().forEach(track => track.stop());
        return true;
    } catch {
        return false;
    }
}
window.microphoneAccess = { requestPermission: () => requestMediaPermission({ audio: true }) };
window.cameraAccess = { requestPermission: () => requestMediaPermission({ video: true }) };

async function hasDevice(kind) {
    if (!navigator.mediaDevices || !navigator.mediaDevices.enumerateDevices) return false;
    const devices = await navigator.mediaDevices.enumerateDevices();
    return devices.some(device => device.kind === kind);
}
window.checkAudioDevicesExistence = () => hasDevice("audioinput");
window.checkCameraDevicesExistence = () => hasDevice("videoinput");

const browsers = [["Edg/", "Edge"], ["OPR/", "Opera"], ["Firefox/", "Firefox"], ["Chrome/", "Chrome"], ["Safari/", "Safari"]];
window.getBrowserName = () => (browsers.find(([token]) => navigator.userAgent.includes(token)) || [null, "Unknown"])[1];
window.getBrowserVersion = () => {
    const found = browsers.find(([token]) => navigator.userAgent.includes(token));
    const token = found && found[1] === "Safari" ? "Version/" : found && found[0];
    const match = token && navigator.userAgent.match(new RegExp(token.replace("/", "\\/") + "([\\d.]+)"));
    return match ? match[1] : "";
};
window.getOperatingSystem = () => {
    const ua = navigator.userAgent;
    if (/Windows/.test(ua)) return "Windows";
    if (/Android/.test(ua)) return "Android";
    if (/iPhone|iPad|iPod/.test(ua)) return "iOS";
    if (/Mac OS X/.test(ua)) return "macOS";
    if (/Linux/.test(ua)) return "Linux";
    return "Unknown";
};

let audioPlayer = null;
window.setupAudioPlayer = async (src, deviceId, dotNetRef) => {
    window.stopAudioPlayer();
    const audio = new Audio(src);
    audioPlayer = { audio, context: new AudioContext() };
    if (deviceId && audio.setSinkId) await audio.setSinkId(deviceId);
    const analyser = audioPlayer.context.createAnalyser();
    audioPlayer.context.createMediaElementSource(audio).connect(analyser);
    analyser.connect(audioPlayer.context.destination);
    const data = new Uint8Array(analyser.frequencyBinCount);
    audioPlayer.timer = setInterval(() => {
        analyser.getByteFrequencyData(data);
        dotNetRef.invokeMethodAsync("UpdateSoundWaveData", data.reduce((a, b) => a + b, 0) / data.length);
    }, 100);
    audio.onended = () => { window.stopAudioPlayer(); dotNetRef.invokeMethodAsync("AudioEnded"); };
    await audio.play();
};
window.stopAudioPlayer = () => {
    if (!audioPlayer) return;
    clearInterval(audioPlayer.timer);
    audioPlayer.audio.pause();
    audioPlayer.context.close();
    audioPlayer = null;
};

window.showMenu = selector => {
    const element = document.querySelector(selector);
    if (element) element.classList.toggle("show-menu");
};

// Plain stand-ins of the third-party browser services (LogRocket, Firebase push messaging,
// the admin chat widget): none is loaded here, so these record nothing and send nothing.
window.initiateLogRocket = () => { };
window.identifyLogRocket = () => { };
window.logRocketCaptureException = () => { };
window.logRocketLogout = () => { };

window.enableFCM = () => "";
window.checkFCMStatus = () => false;
window.deleteFCMToken = () => true;

let adminChatOpen = false;
window.InitiateAdminChat = () => { adminChatOpen = false; };
window.ToggleAdminChat = () => { adminChatOpen = !adminChatOpen; };
window.IsAdminChatOpen = () => adminChatOpen;
window.UninitializeAdminChat = () => { adminChatOpen = false; };
window.OpenChat = () => { adminChatOpen = true; };
window.getAudioOutputDevices = async () => navigator.mediaDevices && navigator.mediaDevices.enumerateDevices
    ? (await navigator.mediaDevices.enumerateDevices()).filter(d => d.kind === "audiooutput").map(d => ({ deviceId: d.deviceId, label: d.label }))
    : [];
